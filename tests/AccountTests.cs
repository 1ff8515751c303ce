/*
 * Exercises the account service end to end: registration, password login, lock-out, the two-factor
 * and e-mail confirmation gates, password-less sign-in, password reset and change, and banning.
 * Each test builds its own TestModule, so its database, settings overrides and Outbox start fresh.
 * Stored reads users back through IUserService, so the tests check what was persisted and not only
 * what a call returned. Outgoing mail and SMS are read from the Outbox, whose CodeIn pulls codes
 * and generated passwords out of message bodies.
 */
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Services.Account;
using SeldeLia.DevKit.Authorization.Services.Users;

namespace SeldeLia.DevKit.Authorization.Tests;

public class AccountTests
{
    /// <summary>
    /// Setting key that, when "true", makes registration and login stop at an e-mail confirmation
    /// step; the base configuration in TestModule does not set it.
    /// </summary>
    private const string ForceConfirmation = "Authorization:Settings:ForceEmailConfirmationOnRegister";

    /// <summary>
    /// Reads the persisted user by id and unwraps Value without checking success, so it is meant
    /// only for ids that exist.
    /// </summary>
    private static async Task<GetUserDto> Stored(TestModule module, string id) =>
        (await module.Get<IUserService>().GetUserById(id)).Value;

    [Fact]
    public async Task RegisterUser_WithoutForcedConfirmation_SignsTheUserIn()
    {
        using var module = new TestModule();

        var registered = await module.Get<IAccountService>().RegisterUser(new RegisterUserDto
            { Name = "Ann", Email = "ann@example.com", Password = "password1" });

        // With the default settings a fresh registration logs the user in at once: success status,
        // no OTP issued, a last-login time stored, and no mail sent.
        Assert.Equal(LoginStatus.Success, registered.Value.LoginStatus);
        Assert.Null(registered.Value.Otp);
        Assert.NotNull((await Stored(module, registered.Value.User.Id)).Account.LastLoginTime);
        Assert.Empty(module.Outbox.Emails);
    }

    [Fact]
    public async Task RegisterUser_WithForcedConfirmation_MailsAConfirmationCode()
    {
        using var module = new TestModule((ForceConfirmation, "true"));

        var registered = await module.Get<IAccountService>().RegisterUser(new RegisterUserDto
            { Name = "Ann", Email = "ann@example.com", Password = "password1" });

        // With confirmation forced, registration stops short of login. The result carries a
        // confirmation OTP aimed at the registered address, one mail holds a four-digit code in
        // bold, and no last-login time is stored.
        Assert.Equal(LoginStatus.EmailConfirmationIsRequired, registered.Value.LoginStatus);
        Assert.Equal((OtpType.Confirmation, "ann@example.com"), (registered.Value.Otp.Type, registered.Value.Otp.Contact));
        var mail = Assert.Single(module.Outbox.Emails);
        Assert.Equal(("ann@example.com", "Email Confirmation Code"), (mail.To, mail.Subject));
        Assert.Matches("^[0-9]{4}$", Outbox.CodeIn(mail));
        // "Security Test" is the Application:Default:Name set in TestModule, so the mail template
        // takes the application name from configuration.
        Assert.Contains("Security Test", mail.Body);
        Assert.Null((await Stored(module, registered.Value.User.Id)).Account.LastLoginTime);
    }

    [Fact]
    public async Task RegisterUser_SendsTheWelcomeMailWithNameAndEmail_WhenSetOn()
    {
        using var module = new TestModule(("Authorization:Settings:SendWelcomeEmailOnRegister", "true"));

        await module.RegisterUser("ann@example.com", name: "Ann <i>Lee</i>");

        var mail = Assert.Single(module.Outbox.Emails);
        Assert.Equal(("ann@example.com", "Welcome to Security Test"), (mail.To, mail.Subject));
        // The name is HTML-encoded before it goes into the mail, so the angle brackets of "<i>"
        // arrive as &lt; and &gt; rather than as markup.
        Assert.Contains("Welcome to Security Test, Ann &lt;i&gt;Lee&lt;/i&gt;!", mail.Body);
        Assert.Contains("created for ann@example.com", mail.Body);
    }

    [Fact]
    public async Task Login_SucceedsAndSetsTheLastLoginTime_UnknownEmailFails()
    {
        using var module = new TestModule();
        var id = await module.RegisterUser("ann@example.com");
        // Registration already records a login time (see the first test), so the later assertion
        // needs a strictly later value; the 20 ms delay keeps the two timestamps from coinciding.
        var before = (await Stored(module, id)).Account.LastLoginTime;
        await Task.Delay(20);

        var login = await module.Login("ann@example.com", "password1");
        var unknown = await module.Login("nobody@example.com", "password1");

        Assert.Equal(LoginStatus.Success, login.Value.LoginStatus);
        Assert.True((await Stored(module, id)).Account.LastLoginTime > before);
        // An unknown e-mail fails with a not-found message that quotes the address as given.
        Assert.Equal(["user 'nobody@example.com' was not found."], unknown.Errors);
    }

    [Fact]
    public async Task Login_TheFourthWrongPasswordLocksTheAccount_EvenForTheRightPassword()
    {
        using var module = new TestModule();
        var id = await module.RegisterUser("ann@example.com");

        // Checking IsLockedOut before each attempt proves that attempts one to three leave the
        // account open; it is locked only after the fourth failure.
        for (var attempt = 1; attempt <= 4; attempt++)
        {
            Assert.False((await Stored(module, id)).Account.IsLockedOut);
            Assert.Equal(["Password is wrong"], (await module.Login("ann@example.com", "wrong-password")).Errors);
        }

        Assert.True((await Stored(module, id)).Account.IsLockedOut);
        // Once the account is locked, even the right password is refused with the lock-out
        // message.
        Assert.Equal(["User is locked out"], (await module.Login("ann@example.com", "password1")).Errors);
    }

    [Fact]
    public async Task Login_UnconfirmedEmailWithForcedConfirmation_SendsAConfirmationCode()
    {
        using var module = new TestModule((ForceConfirmation, "true"));
        // Registers through IUserService instead of IAccountService, which creates the user
        // without sending anything. Assert.Single below then proves that the only mail came from
        // the login.
        await module.Get<IUserService>().RegisterUser(new RegisterUserDto
            { Name = "Ann", Email = "ann@example.com", Password = "password1" });

        var login = await module.Login("ann@example.com", "password1");

        Assert.Equal(LoginStatus.EmailConfirmationIsRequired, login.Value.LoginStatus);
        Assert.Equal(OtpType.Confirmation, login.Value.Otp.Type);
        Assert.Equal("Email Confirmation Code", Assert.Single(module.Outbox.Emails).Subject);
    }

    [Fact]
    public async Task Login_WithTwoFactorOn_AsksForTheCode_UntilItIsTurnedOff()
    {
        using var module = new TestModule();
        var id = await module.RegisterUser("ann@example.com");
        var account = module.Get<IAccountService>();

        await account.SetUserTwoFactor(id, true);
        var twoFactor = await module.Login("ann@example.com", "password1");
        await account.SetUserTwoFactor(id, false);
        var plain = await module.Login("ann@example.com", "password1");

        Assert.Equal(LoginStatus.TwoFactorAuthenticationIsRequired, twoFactor.Value.LoginStatus);
        Assert.Equal(TwoFactorState.CodeSendingPending, twoFactor.Value.User.Account.TwoFactorState);
        Assert.Equal(LoginStatus.Success, plain.Value.LoginStatus);
    }

    [Fact]
    public async Task Login_WithTwoFactorOnForTheUserButOffInSettings_Succeeds()
    {
        // The module-wide EnableTwoFactor setting overrides the per-user flag: with it false, a
        // user who has two-factor on still logs in directly.
        using var module = new TestModule(("Authorization:Settings:EnableTwoFactor", "false"));
        var id = await module.RegisterUser("ann@example.com");
        await module.Get<IAccountService>().SetUserTwoFactor(id, true);

        Assert.Equal(LoginStatus.Success, (await module.Login("ann@example.com", "password1")).Value.LoginStatus);
    }

    [Fact]
    public async Task LoginOrRegisterWithoutPassword_RegistersAnUnknownEmailConfirmed_ThenLogsItIn()
    {
        using var module = new TestModule();
        var account = module.Get<IAccountService>();

        // The first call registers the unknown address and the second finds the same user. That
        // gives one id, one UserRegistered event, and a confirmed e-mail without any OTP round
        // trip.
        var first = await account.LoginOrRegisterWithoutPassword("ann@example.com", "Ann");
        var second = await account.LoginOrRegisterWithoutPassword("ann@example.com", "Ann");

        Assert.Equal(LoginStatus.Success, first.Value.LoginStatus);
        Assert.True(first.Value.User.Account.EmailConfirmed);
        Assert.Equal(first.Value.User.Id, second.Value.User.Id);
        Assert.Equal("Ann", Assert.Single(module.Outbox.Registered).Name);
        // An account created this way still rejects a guessed password with the ordinary
        // wrong-password error.
        Assert.Equal(["Password is wrong"], (await module.Login("ann@example.com", "any-password")).Errors);
    }

    [Fact]
    public async Task LoginOrRegisterWithoutPassword_FailsForUnknownEmailWithRegisterOff_AndForBannedUsers()
    {
        // Two modules run side by side on separate databases. The closed one has registration off
        // and has never seen the user, while the other creates the user and bans it.
        using var closed = new TestModule(("Authorization:Settings:EnableRegister", "false"));
        using var module = new TestModule();
        var account = module.Get<IAccountService>();
        var ann = (await account.LoginOrRegisterWithoutPassword("ann@example.com", "Ann")).Value.User.Id;
        await account.SetUserIsBanned(ann, true);

        var unknown = await closed.Get<IAccountService>().LoginOrRegisterWithoutPassword("ann@example.com", "Ann");
        var banned = await account.LoginOrRegisterWithoutPassword("ann@example.com", "Ann");

        // With registration off, an unknown address is not created, and the call fails with the
        // same not-found message a login gives.
        Assert.Equal(["user 'ann@example.com' was not found."], unknown.Errors);
        Assert.Equal(["User is banned"], banned.Errors);
    }

    [Fact]
    public async Task ResetUserPassword_ByEmail_MailsANewPasswordThatReplacesTheOldOne()
    {
        using var module = new TestModule();
        await module.RegisterUser("ann@example.com");

        // Resetting by e-mail replaces the stored password with a generated one and mails it in
        // bold, where CodeIn finds it.
        var reset = await module.Get<IAccountService>().ResetUserPassword(new ResetUserPasswordDto { Contact = "ann@example.com" });

        Assert.True(reset.IsSuccess);
        var mail = Assert.Single(module.Outbox.Emails);
        Assert.Equal(("ann@example.com", "Password Reset Code"), (mail.To, mail.Subject));
        Assert.True((await module.Login("ann@example.com", Outbox.CodeIn(mail))).IsSuccess);
        Assert.Equal(["Password is wrong"], (await module.Login("ann@example.com", "password1")).Errors);
    }

    [Fact]
    public async Task ResetUserPassword_ByMobile_TextsTheNewPassword_UnknownContactFails()
    {
        using var module = new TestModule();
        // ChangeMobile takes no user id and acts on the signed-in user, hence SignIn first.
        module.SignIn(await module.RegisterUser("ann@example.com"));
        await module.Get<IUserService>().ChangeMobile(new ChangeUserMobileDto { Mobile = "+15551234567" });
        var account = module.Get<IAccountService>();

        var reset = await account.ResetUserPassword(new ResetUserPasswordDto { Contact = "+15551234567" });
        var unknown = await account.ResetUserPassword(new ResetUserPasswordDto { Contact = "+15550000000" });

        Assert.True(reset.IsSuccess);
        var sms = Assert.Single(module.Outbox.Sms);
        Assert.Equal("+15551234567", sms.To);
        // The SMS lead-in ends with ": ", which is what CodeIn splits on to read the new password.
        Assert.StartsWith("Your new password is: ", sms.Body);
        Assert.True((await module.Login("ann@example.com", Outbox.CodeIn(sms))).IsSuccess);
        // A contact that matches no user's e-mail or mobile fails with not-found; Assert.Single on
        // Sms above shows that it sent no text.
        Assert.Equal(["user '+15550000000' was not found."], unknown.Errors);
    }

    [Fact]
    public async Task ChangeUserPassword_ChecksTheOldPasswordFirst_RefusesAShortNewOne_ThenOnlyTheNewOneLogsIn()
    {
        using var module = new TestModule();
        // ChangeUserPassword takes no user id and acts on the signed-in user.
        module.SignIn(await module.RegisterUser("ann@example.com"));
        var account = module.Get<IAccountService>();

        // The wrong-old call is refused with the wrong-password error and changes nothing, since
        // password1 still works as the old password two calls later.
        var wrongOld = await account.ChangeUserPassword(new ChangeUserPasswordDto { OldPassword = "nope", NewPassword = "password2" });
        var tooShort = await account.ChangeUserPassword(new ChangeUserPasswordDto { OldPassword = "password1", NewPassword = "pass" });
        var changed = await account.ChangeUserPassword(new ChangeUserPasswordDto { OldPassword = "password1", NewPassword = "password2" });

        Assert.Equal(["Password is wrong"], wrongOld.Errors);
        // "pass" (4 characters) is rejected as too short while "password2" (9) passes, so the
        // minimum length lies between 5 and 9.
        Assert.Equal(["Password length is less than required"], tooShort.Errors);
        Assert.True(changed.IsSuccess);
        Assert.False((await module.Login("ann@example.com", "password1")).IsSuccess);
        Assert.True((await module.Login("ann@example.com", "password2")).IsSuccess);
    }

    [Fact]
    public async Task SetUserIsBanned_ABannedUserCannotLogInUntilUnbanned_AndNobodyBansThemselves()
    {
        using var module = new TestModule();
        var ann = await module.RegisterUser("ann@example.com");
        var account = module.Get<IAccountService>();

        // These two ban calls run with nobody signed in. Only after SignIn does the acting user
        // equal the target, which triggers the self-ban rule.
        await account.SetUserIsBanned(ann, true);
        var whileBanned = await module.Login("ann@example.com", "password1");
        await account.SetUserIsBanned(ann, false);
        var afterwards = await module.Login("ann@example.com", "password1");
        module.SignIn(ann);
        var selfBan = await account.SetUserIsBanned(ann, true);

        Assert.Equal(["User is banned"], whileBanned.Errors);
        Assert.True(afterwards.IsSuccess);
        Assert.Equal(["Self Ban is not allowed"], selfBan.Errors);
        // The refused self-ban leaves the stored flag false, as the earlier unban set it.
        Assert.False((await Stored(module, ann)).Account.IsBanned);
    }
}
