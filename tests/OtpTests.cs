/*
 * Tests the OTP service: sending two-factor and confirmation codes to a user's e-mail or mobile,
 * reading an OTP back, verifying it, and the effect of verification on the account. The helper at
 * the top gives each test a signed-in user with both contacts, and codes are read back from the
 * Outbox with CodeIn. A user may have only one active OTP at a time, and a verified OTP stops
 * being active.
 */
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Services.Account;
using SeldeLia.DevKit.Authorization.Services.Otps;
using SeldeLia.DevKit.Authorization.Services.Users;
using MongoDB.Bson;

namespace SeldeLia.DevKit.Authorization.Tests;

public class OtpTests
{
    private const string Mobile = "+15551234567";

    /// <summary>A user with the e-mail ann@example.com and a mobile, signed in.</summary>
    private static async Task<string> Ann(TestModule module)
    {
        var id = await module.RegisterUser("ann@example.com");
        module.SignIn(id);
        await module.Get<IUserService>().ChangeMobile(new ChangeUserMobileDto { Mobile = Mobile });
        return id;
    }

    [Fact]
    public async Task SendTwoFactorOtp_ToTheEmail_MailsAFourDigitCodeInTheTwoFactorTemplate()
    {
        using var module = new TestModule();
        var ann = await Ann(module);

        // The contact decides the channel: an e-mail address gets a mail, so no SMS is sent.
        var sent = await module.Get<IOtpService>().SendTwoFactorOtp(new SendOtpDto { UserId = ann, Contact = "ann@example.com" });

        Assert.True(sent.IsSuccess);
        var mail = Assert.Single(module.Outbox.Emails);
        Assert.Equal(("ann@example.com", "Two-Factor Login Code"), (mail.To, mail.Subject));
        Assert.Contains("login verification code", mail.Body);
        // In the two-factor template the code sits in bold, which is where CodeIn finds it.
        Assert.Matches("^[0-9]{4}$", Outbox.CodeIn(mail));
        Assert.Empty(module.Outbox.Sms);
    }

    [Fact]
    public async Task SendConfirmationOtp_ToTheMobile_TextsTheCode()
    {
        using var module = new TestModule();
        var ann = await Ann(module);

        await module.Get<IOtpService>().SendConfirmationOtp(new SendOtpDto { UserId = ann, Contact = Mobile });

        var sms = Assert.Single(module.Outbox.Sms);
        Assert.Equal(Mobile, sms.To);
        // The SMS holds the code line followed by the application name from configuration, with
        // nothing before or after.
        Assert.Matches("^Your confirmation code is: [0-9]{4}\nSecurity Test$", sms.Body);
        Assert.Empty(module.Outbox.Emails);
    }

    [Fact]
    public async Task SendOtp_RefusesAnotherContact_AndASecondCodeWhileOneIsActive()
    {
        using var module = new TestModule();
        var ann = await Ann(module);
        var otps = module.Get<IOtpService>();

        // A contact that is neither the user's e-mail nor mobile is refused and sends nothing,
        // which is why only one mail is in the Outbox at the end.
        var foreign = await otps.SendTwoFactorOtp(new SendOtpDto { UserId = ann, Contact = "bob@example.com" });
        var first = await otps.SendTwoFactorOtp(new SendOtpDto { UserId = ann, Contact = "ann@example.com" });
        // The two-factor code from the previous line is still active, so a confirmation code is
        // refused even though its type and contact differ.
        var second = await otps.SendConfirmationOtp(new SendOtpDto { UserId = ann, Contact = Mobile });

        Assert.Equal(["The otp contact is wrong"], foreign.Errors);
        Assert.True(first.IsSuccess);
        Assert.Equal(["User already has an active otp"], second.Errors);
        Assert.Single(module.Outbox.Emails);
    }

    [Fact]
    public async Task GetOtpById_ReadsAnActiveCode_UnknownAndUsedCodesFail()
    {
        using var module = new TestModule();
        var ann = await Ann(module);
        var otps = module.Get<IOtpService>();
        var otpId = (await otps.SendConfirmationOtp(new SendOtpDto { UserId = ann, Contact = Mobile })).Value.EntityId;
        var unknownId = ObjectId.GenerateNewId().ToString();

        var otp = (await otps.GetOtpById(otpId)).Value;
        var unknown = await otps.GetOtpById(unknownId);
        // The code comes from the single SMS, and verifying it uses the OTP up.
        await otps.VerifyOtp(otpId, new VerifyOtpDto { Password = Outbox.CodeIn(module.Outbox.Sms[0]) });
        var used = await otps.GetOtpById(otpId);

        Assert.Equal((otpId, ann, Mobile, OtpType.Confirmation), (otp.Id, otp.UserId, otp.Contact, otp.Type));
        Assert.Equal([$"Otp '{unknownId}' was not found."], unknown.Errors);
        // A used OTP gives a different error from an id that never existed.
        Assert.Equal(["Active Otp Not Found"], used.Errors);
    }

    [Fact]
    public async Task TwoFactorLogin_RunsEndToEnd_AndTheCodeWorksOnce()
    {
        using var module = new TestModule();
        var ann = await Ann(module);
        await module.Get<IAccountService>().SetUserTwoFactor(ann, true);
        var otps = module.Get<IOtpService>();

        // A two-factor login only reports that a code is needed; the code is sent by a separate
        // SendTwoFactorOtp call, whose OTP id is then used for verifying.
        var login = await module.Login("ann@example.com", "password1");
        var otpId = (await otps.SendTwoFactorOtp(new SendOtpDto { UserId = ann, Contact = "ann@example.com" })).Value.EntityId;
        var code = Outbox.CodeIn(module.Outbox.Emails[0]);
        var verified = await otps.VerifyOtp(otpId, new VerifyOtpDto { Password = code });
        var again = await otps.VerifyOtp(otpId, new VerifyOtpDto { Password = code });

        Assert.Equal(LoginStatus.TwoFactorAuthenticationIsRequired, login.Value.LoginStatus);
        // A correct two-factor code completes the login: success status, TwoFactorState back to
        // None, and a last-login time stored.
        Assert.Equal(LoginStatus.Success, verified.Value.LoginStatus);
        Assert.Equal(TwoFactorState.None, verified.Value.User.Account.TwoFactorState);
        var stored = (await module.Get<IUserService>().GetUserById(ann)).Value.Account;
        Assert.Equal(TwoFactorState.None, stored.TwoFactorState);
        Assert.NotNull(stored.LastLoginTime);
        // Verifying the same code a second time fails because the OTP is no longer active.
        Assert.Equal(["Active Otp Not Found"], again.Errors);
    }

    [Fact]
    public async Task VerifyOtp_AConfirmationCodeConfirmsTheEmailOrTheMobileItWasSentTo()
    {
        using var module = new TestModule();
        var ann = await Ann(module);
        var otps = module.Get<IOtpService>();

        // Each confirmation OTP is verified before the next is sent, so the one-active-OTP rule
        // does not block the second. Registration with default settings sends no mail, so
        // Emails[0] is the e-mailed code.
        var toMobile = (await otps.SendConfirmationOtp(new SendOtpDto { UserId = ann, Contact = Mobile })).Value.EntityId;
        var mobileConfirmed = await otps.VerifyOtp(toMobile, new VerifyOtpDto { Password = Outbox.CodeIn(module.Outbox.Sms[0]) });
        var afterMobile = (await module.Get<IUserService>().GetUserById(ann)).Value.Account;
        var toEmail = (await otps.SendConfirmationOtp(new SendOtpDto { UserId = ann, Contact = "ann@example.com" })).Value.EntityId;
        await otps.VerifyOtp(toEmail, new VerifyOtpDto { Password = Outbox.CodeIn(module.Outbox.Emails[0]) });
        var afterEmail = (await module.Get<IUserService>().GetUserById(ann)).Value.Account;

        Assert.True(mobileConfirmed.Value.User.Account.MobileConfirmed);
        // A confirmation code confirms only the contact it was sent to: after the mobile code, the
        // e-mail is still unconfirmed.
        Assert.Equal((true, false), (afterMobile.MobileConfirmed, afterMobile.EmailConfirmed));
        Assert.Equal((true, true), (afterEmail.MobileConfirmed, afterEmail.EmailConfirmed));
    }

    [Fact]
    public async Task VerifyOtp_AWrongCodeFails_AndCountsAsAFailedLogin()
    {
        using var module = new TestModule();
        var ann = await Ann(module);
        var otps = module.Get<IOtpService>();
        var otpId = (await otps.SendTwoFactorOtp(new SendOtpDto { UserId = ann, Contact = "ann@example.com" })).Value.EntityId;
        // Picks a code that is sure to differ from the real one: if the mailed code is 0000 the
        // test uses 1111, otherwise 0000.
        var wrongCode = Outbox.CodeIn(module.Outbox.Emails[0]) == "0000" ? "1111" : "0000";
        // Three wrong passwords leave the account open (see the lock-out test in AccountTests).
        // The wrong OTP then counts as the fourth failure and locks it.
        for (var attempt = 1; attempt <= 3; attempt++)
        {
            await module.Login("ann@example.com", "wrong-password");
        }

        var wrong = await otps.VerifyOtp(otpId, new VerifyOtpDto { Password = wrongCode });

        Assert.Equal(["The otp is invalid"], wrong.Errors);
        Assert.True((await module.Get<IUserService>().GetUserById(ann)).Value.Account.IsLockedOut);
    }
}
