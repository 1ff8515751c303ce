/*
 * Covers the operator service: registering operators, resolving their permissions from configured
 * roles, all-or-nothing role updates, paged search and role renames. Operator registers an
 * operator and assigns its roles in one step, asserting that both succeed. Each test runs on its
 * own TestModule, whose startup has already seeded the configured admin operator. Role names and
 * their permissions come from the Administration:Roles section of TestModule's configuration.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Services.Operators;
using SeldeLia.DevKit.Authorization.Services.Users;
using SeldeLia.DevKit.Contracts.IntegrationEvents;
using SeldeLia.DevKit.Core.Helpers;
using MongoDB.Bson;

namespace SeldeLia.DevKit.Authorization.Tests;

public class OperatorTests
{
    /// <summary>
    /// Derives the e-mail from the lower-cased name, so names must be unique within a module; the
    /// roles given are set through UpdateRoles.
    /// </summary>
    private static async Task<string> Operator(TestModule module, string name, params List<string> roles)
    {
        var operators = module.Get<IOperatorService>();
        var id = (await operators.RegisterOperator(new RegisterUserDto
            { Name = name, Email = $"{name.ToLowerInvariant()}@example.com", Password = "password1" })).Value.EntityId;
        Assert.True((await operators.UpdateRoles(id, new UpdateUserRolesDto { Roles = roles })).IsSuccess);
        return id;
    }

    [Fact]
    public async Task RegisterOperator_CreatesAnOperator_WithoutAnnouncingItOrWelcomingIt()
    {
        using var module = new TestModule(("Authorization:Settings:SendWelcomeEmailOnRegister", "true"));

        var registered = await module.Get<IOperatorService>().RegisterOperator(new RegisterUserDto
            { Name = "Olga", Email = "olga@example.com", Password = "password1" });

        var stored = await module.Get<IUserService>().GetUserById(registered.Value.EntityId);
        Assert.Equal(UserType.Operator, stored.Value.Type);
        // Even with the welcome mail switched on, operator registration raises no UserRegistered
        // event and sends no mail.
        Assert.Empty(module.Outbox.Registered);
        Assert.Empty(module.Outbox.Emails);
    }

    [Fact]
    public async Task GetOperator_PermissionsComeFromTheRoles_TheAdminGetsEveryRoleAndPermission()
    {
        using var module = new TestModule();
        var olga = await Operator(module, "Olga", "support", "editor");
        // The admin was seeded when the module started, so it can log in without any setup in the
        // test.
        var adminId = (await module.Login(TestModule.AdminEmail, TestModule.AdminPassword)).Value.User.Id;
        var operators = module.Get<IOperatorService>();

        var op = (await operators.GetOperator(olga)).Value;
        var admin = (await operators.GetOperator(adminId)).Value;

        Assert.Equal(["support", "editor"], op.Roles);
        // Permissions are the configured permissions of each role, in role order: support gives
        // users.read and editor gives content.write.
        Assert.Equal(["users.read", "content.write"], op.Permissions);
        Assert.Equal(["admin", "support", "editor"], admin.Roles);
        // The admin role expands to every configured role in configuration order, and the
        // permissions are merged without repeats. Admin {users.read, roles.manage} plus support
        // {users.read} plus editor {content.write} yields three entries, with users.read listed
        // once.
        Assert.Equal(["users.read", "roles.manage", "content.write"], admin.Permissions);
    }

    [Fact]
    public async Task GetOperator_AnOrdinaryUserOrAnUnknownId_IsNoOperator()
    {
        using var module = new TestModule();
        var ann = await module.RegisterUser("ann@example.com");
        var unknownId = ObjectId.GenerateNewId().ToString();
        var operators = module.Get<IOperatorService>();

        // An ordinary user's id is refused just like an unknown id, so GetOperator finds only
        // users of operator type.
        Assert.Equal([$"Operator '{ann}' was not found."], (await operators.GetOperator(ann)).Errors);
        Assert.Equal([$"Operator '{unknownId}' was not found."], (await operators.GetOperator(unknownId)).Errors);
    }

    [Fact]
    public async Task UpdateRoles_AnUnknownRoleFailsAndChangesNothing()
    {
        using var module = new TestModule();
        var olga = await Operator(module, "Olga", "support");
        var operators = module.Get<IOperatorService>();

        var updated = await operators.UpdateRoles(olga, new UpdateUserRolesDto { Roles = ["editor", "pilot"] });

        // The unknown role rejects the whole update, so the valid "editor" in the same list is not
        // applied either.
        Assert.Equal(["Role 'pilot' was not found."], updated.Errors);
        Assert.Equal(["support"], (await operators.GetOperator(olga)).Value.Roles);
    }

    [Fact]
    public async Task SearchOperators_ByRoleTermAndCreationTime_PagedWithTheTotalAndPermissions()
    {
        using var module = new TestModule();
        // This ordinary user has "oscar" in its e-mail to show that search returns only operators.
        await module.RegisterUser("oscar.user@example.com");
        await Operator(module, "Olga", "support");
        // Taken before the second operator is created; the 20 ms delay keeps the two creation
        // times on either side of it.
        var start = DateTime.UtcNow;
        await Task.Delay(20);
        var oscar = await Operator(module, "Oscar", "support", "editor");
        var operators = module.Get<IOperatorService>();

        var bySupport = (await operators.SearchOperators(new SearchOperatorsInputDto
            { RoleName = "support", RecordsPerPage = 1, PageNumber = 2, SortOrder = SortOrder.Ascending })).Value;
        var byTerm = (await operators.SearchOperators(new SearchOperatorsInputDto { Term = "OSC" })).Value;
        var since = (await operators.SearchOperators(new SearchOperatorsInputDto { FromDateTime = start })).Value;

        // Two operators hold support, and the seeded admin is not counted even though GetOperator
        // reports it with every role. With one record per page in ascending order, page 2 holds
        // the later-created operator, with its permissions resolved.
        Assert.Equal(2, bySupport.TotalRecords);
        var second = Assert.Single(bySupport.Items);
        Assert.Equal(oscar, second.Id);
        Assert.Equal(["users.read", "content.write"], second.Permissions);
        // The term matches case-insensitively and hits only the operator, not the ordinary user.
        Assert.Equal([oscar], byTerm.Items.Select(o => o.Id));
        Assert.Equal([oscar], since.Items.Select(o => o.Id));
        // An unfiltered search counts the admin and both test operators, 3 in all.
        Assert.Equal(3, (await operators.SearchOperators(new SearchOperatorsInputDto())).Value.TotalRecords);
    }

    [Fact]
    public async Task RoleRename_ReachesEveryOperatorHoldingIt_DirectlyOrThroughRoleNameChanged()
    {
        using var module = new TestModule();
        var olga = await Operator(module, "Olga", "support", "editor");
        var oscar = await Operator(module, "Oscar", "editor");
        var operators = module.Get<IOperatorService>();

        // One rename goes through the internal service directly and the other through a
        // RoleNameChanged event published on the dispatcher. Both reach every holder and keep the
        // role's position in the list.
        await module.Get<IInternalOperatorService>().UpdateOperatorsRoleName("editor", "author");
        await module.Get<IRequestDispatcher>().Publish(new RoleNameChanged("support", "helpdesk"));

        Assert.Equal(["helpdesk", "author"], (await operators.GetOperator(olga)).Value.Roles);
        Assert.Equal(["author"], (await operators.GetOperator(oscar)).Value.Roles);
    }
}
