/*
 * Tests the user service and the user accessor. Each test builds its own disposable TestModule,
 * resolves services from it and reads results through the Value, Errors and IsSuccess members that
 * the service calls return. The module also provides login, sign-in and registration helpers, a
 * seeded admin account, and an outbox that records registrations. Many assertions compare tuples
 * or id lists so that several fields are checked in one step.
 */
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Helpers;
using SeldeLia.DevKit.Authorization.Services.Account;
using SeldeLia.DevKit.Authorization.Services.Operators;
using SeldeLia.DevKit.Authorization.Services.Users;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Domain.Exceptions;
using MongoDB.Bson;

namespace SeldeLia.DevKit.Authorization.Tests;

public class UserTests
{
    /// <summary>
    /// The default password "password1" is long enough to pass, so a test only passes a password
    /// when it wants the length rule to fail, as with "short".
    /// </summary>
    private static RegisterUserDto NewUser(string email, string password = "password1") =>
        new() { Name = "New User", Email = email, Password = password };

    [Fact]
    public async Task RegisterUser_ThenGetUserById_ReturnsTheAnnouncedUser()
    {
        using var module = new TestModule();
        var users = module.Get<IUserService>();

        var registered = await users.RegisterUser(NewUser("ann@example.com"));
        var user = await users.GetUserById(registered.Value.EntityId);

        Assert.True(user.IsSuccess);
        // Comparing tuples checks name, email and type together, and shows that a self-registered
        // account gets UserType.User.
        Assert.Equal(("New User", "ann@example.com", UserType.User), (user.Value.Name, user.Value.Email, user.Value.Type));
        // Exactly one registration record is expected in the module outbox, and it must carry the
        // id that RegisterUser returned.
        Assert.Equal(registered.Value.EntityId, Assert.Single(module.Outbox.Registered).UserId);
    }

    [Fact]
    public async Task RegisterUser_RefusesAShortPasswordAndAnInvalidOrTakenEmail()
    {
        using var module = new TestModule();
        var users = module.Get<IUserService>();
        await users.RegisterUser(NewUser("ann@example.com"));

        var shortPassword = await users.RegisterUser(NewUser("bob@example.com", "short"));
        var invalidEmail = await users.RegisterUser(NewUser("bob.example.com"));
        var takenEmail = await users.RegisterUser(NewUser("ann@example.com"));

        Assert.Equal(["Password length is less than required"], shortPassword.Errors);
        Assert.Equal(["User email is not valid."], invalidEmail.Errors);
        Assert.Equal(["User email already exists."], takenEmail.Errors);
        // A count of 1 shows that none of the three refused registrations stored a user.
        Assert.Equal(1, (await users.GetUsersCount()).Value);
    }

    [Fact]
    public async Task GetUserById_UnknownId_Fails()
    {
        using var module = new TestModule();
        var id = ObjectId.GenerateNewId().ToString();

        var user = await module.Get<IUserService>().GetUserById(id);

        Assert.Equal([$"user '{id}' was not found."], user.Errors);
    }

    [Fact]
    public async Task ChangeEmailMobileAndName_ChangeTheSignedInUserAndDropConfirmations()
    {
        using var module = new TestModule();
        // The seeded admin logs in, and SignIn then makes that account the current user.
        var admin = (await module.Login(TestModule.AdminEmail, TestModule.AdminPassword)).Value.User;
        module.SignIn(admin.Id);
        var users = module.Get<IUserService>();

        // The change DTOs carry no user id, so each change is applied to whichever user is signed
        // in.
        Assert.True((await users.ChangeEmail(new ChangeUserEmailDto { Email = "boss@example.com" })).IsSuccess);
        Assert.True((await users.ChangeMobile(new ChangeUserMobileDto { Mobile = "+15559998888" })).IsSuccess);
        Assert.True((await users.ChangeName(new ChangeUserNameDto { Name = "Boss" })).IsSuccess);

        var changed = (await users.GetUserById(admin.Id)).Value;
        Assert.Equal(("boss@example.com", "+15559998888", "Boss"), (changed.Email, changed.Mobile, changed.Name));
        // Both confirmation flags are expected to be false after the email and mobile change.
        Assert.False(changed.Account.EmailConfirmed);
        Assert.False(changed.Account.MobileConfirmed);
    }

    [Fact]
    public async Task ChangeEmailAndMobile_RefuseInvalidValuesAndAnotherUsersEmailOrMobile()
    {
        using var module = new TestModule();
        module.SignIn(await module.RegisterUser("ann@example.com"));
        await module.RegisterUser("bob@example.com");
        var users = module.Get<IUserService>();

        var taken = await users.ChangeEmail(new ChangeUserEmailDto { Email = "bob@example.com" });
        var invalidEmail = await users.ChangeEmail(new ChangeUserEmailDto { Email = "ann" });
        var invalidMobile = await users.ChangeMobile(new ChangeUserMobileDto { Mobile = "12ab" });
        // This mobile is expected to belong to another account already, which is why the error is
        // "already exists" rather than "not valid".
        var takenMobile = await users.ChangeMobile(new ChangeUserMobileDto { Mobile = "+15550000001" });

        Assert.Equal(["User email already exists."], taken.Errors);
        Assert.Equal(["User mobile already exists."], takenMobile.Errors);
        Assert.Equal(["User email is not valid."], invalidEmail.Errors);
        Assert.Equal(["User mobile is not valid."], invalidMobile.Errors);
    }

    [Fact]
    public async Task SearchUsers_MatchesTheTermInNameEmailOrMobileIgnoringCase_OrdinaryUsersOnly()
    {
        using var module = new TestModule();
        await module.RegisterUser("alice@example.com", name: "Alice Smith");
        module.SignIn(await module.RegisterUser("bob@example.com", name: "Bob"));
        // Bob is the signed-in user, so this mobile goes to Bob's account.
        await module.Get<IUserService>().ChangeMobile(new ChangeUserMobileDto { Mobile = "+15551234567" });

        async Task<IEnumerable<string>> Search(string term) =>
            (await module.Get<IUserService>().SearchUsers(new SearchUsersInputDto { Term = term })).Value.Items.Select(u => u.Email);

        // Upper-case terms still match, which shows the search ignores case. "SMITH" matches
        // Alice's name, "1234" matches part of Bob's mobile and "ALICE@" matches part of an email.
        Assert.Equal(["alice@example.com"], await Search("SMITH"));
        Assert.Equal(["bob@example.com"], await Search("1234"));
        Assert.Equal(["alice@example.com"], await Search("ALICE@"));
        // The "admin" term is expected to return no users at all.
        Assert.Empty(await Search("admin"));
    }

    [Fact]
    public async Task SearchUsers_FiltersBoundsPagesAndSortsByCreationTime_CountingEveryMatch()
    {
        using var module = new TestModule();
        var ids = new List<string>();
        var times = new List<DateTime>();
        foreach (var email in new[] { "u1@example.com", "u2@example.com", "u3@example.com" })
        {
            // The 20 ms pauses keep the creation times apart. Each timestamp is taken just before
            // its registration, so times[i] falls between the creation of user i-1 and user i.
            await Task.Delay(20);
            times.Add(DateTime.UtcNow);
            ids.Add(await module.RegisterUser(email));
        }
        var account = module.Get<IAccountService>();
        // Only u1 is banned and only u2 has two-factor enabled, so each of those filters should
        // return exactly one id.
        await account.SetUserIsBanned(ids[0], true);
        await account.SetUserTwoFactor(ids[1], true);
        await Task.Delay(20);
        times.Add(DateTime.UtcNow);
        // The fourth user is created by passwordless login, and the ConfirmedEmail filter expects
        // it to be the only user with a confirmed email.
        ids.Add((await account.LoginOrRegisterWithoutPassword("u4@example.com", "Four")).Value.User.Id);

        async Task<SearchOutputDtoView> Search(SearchUsersInputDto input)
        {
            var output = (await module.Get<IUserService>().SearchUsers(input)).Value;
            return new SearchOutputDtoView(output.TotalRecords, output.Items.Select(u => u.Id).ToList());
        }

        Assert.Equal([ids[0]], (await Search(new() { Filter = UserFilter.Banned })).Ids);
        Assert.Equal([ids[1]], (await Search(new() { Filter = UserFilter.EnabledTwoFactor })).Ids);
        Assert.Equal([ids[3]], (await Search(new() { Filter = UserFilter.ConfirmedEmail })).Ids);
        // The window runs from times[1] to times[3]. u1 was created before times[1] and u4 after
        // times[3], so only u2 and u3 fall inside it.
        Assert.Equal([ids[1], ids[2]], (await Search(new() { FromDateTime = times[1], ToDateTime = times[3] })).Ids);

        // Four users sorted by ascending creation time at two per page gives [u1, u2] on page 1
        // and [u2, u3]'s successor pair [u3, u4] on page 2. With descending order and one record
        // per page, only the newest user, u4, is returned.
        var firstPage = await Search(new() { RecordsPerPage = 2, SortOrder = SortOrder.Ascending });
        var secondPage = await Search(new() { RecordsPerPage = 2, PageNumber = 2, SortOrder = SortOrder.Ascending });
        var newest = await Search(new() { RecordsPerPage = 1, SortOrder = SortOrder.Descending });
        Assert.Equal([ids[0], ids[1]], firstPage.Ids);
        Assert.Equal([ids[2], ids[3]], secondPage.Ids);
        Assert.Equal([ids[3]], newest.Ids);
        // Total stays 4 on every page, so TotalRecords counts all matching users rather than the
        // page size. The banned user is included because no filter was set, and the seeded admin
        // is not counted.
        Assert.All([firstPage, secondPage, newest], page => Assert.Equal(4, page.Total));
    }

    /// <summary>
    /// Holds only the total and the ordered ids, so that pages can be compared with plain equality.
    /// </summary>
    private record SearchOutputDtoView(long Total, List<string> Ids);

    [Fact]
    public async Task GetUsersCount_CountsOrdinaryUsersOnly()
    {
        using var module = new TestModule();
        await module.RegisterUser("ann@example.com");
        // The operator is created through the operator service, and the expected count of 1 shows
        // that operators are left out of GetUsersCount.
        await module.Get<IOperatorService>().RegisterOperator(new RegisterUserDto
            { Name = "Op", Email = "op@example.com", Password = "password1" });

        Assert.Equal(1, (await module.Get<IUserService>().GetUsersCount()).Value);
    }

    [Fact]
    public async Task UserAccessor_RegistersAndLooksUsersUpByIdAndEmail()
    {
        using var module = new TestModule();
        var accessor = module.Get<IUserAccessorService>();

        // RegisterUser on the accessor returns a result wrapper, while the lookups below return
        // raw ids, emails or users.
        var registered = await accessor.RegisterUser("Ann", "ann@example.com", "password1");
        var id = await accessor.GetUserIdByEmail("ann@example.com");

        Assert.Equal(registered.Value.EntityId, id);
        Assert.Equal("ann@example.com", await accessor.GetEmailByUserId(id!));
        Assert.Equal("ann@example.com", await accessor.GetEmailByUserIdIfExists(id!));
        Assert.Equal(id, await accessor.GetUserIdByEmailIfExists("ann@example.com"));
        Assert.Equal("Ann", (await accessor.GetUserById(id!)).Name);
    }

    [Fact]
    public async Task UserAccessor_UnknownUsers_PlainFormsThrowIfExistsFormsGiveEmpty()
    {
        using var module = new TestModule();
        var accessor = module.Get<IUserAccessorService>();
        var unknownId = ObjectId.GenerateNewId().ToString();

        // GetUserById returns null for an unknown id instead of throwing.
        Assert.Null(await accessor.GetUserById(unknownId));
        // The plain lookups throw a DomainException whose message quotes the key that was not
        // found, whether that key is an id or an email.
        var byId = await Assert.ThrowsAsync<DomainException>(() => accessor.GetEmailByUserId(unknownId));
        var byEmail = await Assert.ThrowsAsync<DomainException>(() => accessor.GetUserIdByEmail("nobody@example.com"));
        Assert.Equal($"user '{unknownId}' was not found.", byId.Message);
        Assert.Equal("user 'nobody@example.com' was not found.", byEmail.Message);
        // The IfExists forms return an empty string for an unknown key and also for blank input,
        // such as a single space or an empty email.
        Assert.Equal("", await accessor.GetEmailByUserIdIfExists(unknownId));
        Assert.Equal("", await accessor.GetEmailByUserIdIfExists(" "));
        Assert.Equal("", await accessor.GetUserIdByEmailIfExists("nobody@example.com"));
        Assert.Equal("", await accessor.GetUserIdByEmailIfExists(""));
    }

    [Fact]
    public async Task UserAccessor_CountsTheOperatorsHoldingARole()
    {
        using var module = new TestModule();
        var operators = module.Get<IOperatorService>();
        var registered = await operators.RegisterOperator(new RegisterUserDto
            { Name = "Op", Email = "op@example.com", Password = "password1" });
        // After this role update the admin count stays at 1, so the new operator is not counted as
        // an admin.
        await operators.UpdateRoles(registered.Value.EntityId, new UpdateUserRolesDto { Roles = ["support"] });
        var accessor = module.Get<IUserAccessorService>();

        Assert.Equal(1, await accessor.OperatorsCountByRole("admin"));
        Assert.Equal(1, await accessor.OperatorsCountByRole("support"));
        // A role that no operator holds gives a count of 0 rather than an error.
        Assert.Equal(0, await accessor.OperatorsCountByRole("editor"));
    }
}
