/*
 * A user aggregate: identity fields, roles and one-time codes, with sign-in state delegated to
 * Account and codes to Otp. Each change method returns early when nothing changes; otherwise it
 * mutates, then records a domain event and its name through AddDomainEvent and TrackChange. Name,
 * email and mobile changes run CheckPolicies after assigning the new value, which checks format
 * and asks the repository about uniqueness. The repository and hashing service are passed into
 * each call rather than held. CheckInvariants allows at most one active OTP per user.
 */
using System.Linq;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Domain.Entities;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public sealed class User : AggregateRoot
{
    public string Name { get; private set; }
    public string Email { get; private set; }
    public string Mobile { get; private set; }
    public UserType Type { get; private set; }
    public Account Account { get; private set; }
    public List<string> Roles { get; private set; }
    public List<Otp> Otps { get; private set; }

    /// <summary>
    /// Account.CreateWithPassword enforces the minimum length before any policy check runs. The
    /// event depends on UserType: UserRegistered carries the name and OperatorRegistered does not.
    /// </summary>
    private User(IUserRepository userRepository, IPasswordService passwordService, string email, string password,
        UserType type, string name)
    {
        Email = email;
        Roles = new List<string>();
        Otps = new List<Otp>();
        Account = Account.CreateWithPassword(passwordService, password);
        Type = type;
        Name = name;

        // Mobile is still unset at construction, so only the name and email are checked.
        CheckPolicies(userRepository);

        if (Type == UserType.User)
        {
            AddDomainEvent(new UserRegistered(Id, Email, Name));
            TrackChange(nameof(UserRegistered));
        }
        else
        {
            AddDomainEvent(new OperatorRegistered(Id, Email));
            TrackChange(nameof(OperatorRegistered));
        }
    }
    
    /// <summary>
    /// Always a plain user whose account holds the empty password placeholder, so no password is
    /// checked here.
    /// </summary>
    private User(IUserRepository userRepository, string email, string name)
    {
        Email = email;
        Type = UserType.User;
        Roles = new List<string>();
        Otps = new List<Otp>();
        Account = Account.CreateWithoutPassword();
        Name = name;

        CheckPolicies(userRepository);
        
        AddDomainEvent(new UserRegisteredWithoutPassword(Id, Email, Name));

        TrackChange(nameof(UserRegisteredWithoutPassword));
    }

    public static User RegisterUser(IUserRepository userRepository, IPasswordService passwordService, string email,
        string password, string name)
    {
        return new User(userRepository, passwordService, email, password, UserType.User, name);
    }
    
    public static User RegisterUserWithoutPassword(IUserRepository userRepository, string email, string name)
    {
        return new User(userRepository, email, name);
    }

    public static User RegisterOperator(IUserRepository userRepository, IPasswordService passwordService, string email,
        string password, string name)
    {
        return new User(userRepository, passwordService, email, password, UserType.Operator, name);
    }

    public void ChangeEmail(IUserRepository userRepository, string email)
    {
        if (Email == email)
        {
            return;
        }

        // The new address is assigned and marked unconfirmed before CheckPolicies, which must see
        // the new value to check its format and uniqueness.
        Email = email;
        Account.SetEmailConfirmed(false);
        CheckPolicies(userRepository);

        AddDomainEvent(new UserEmailChanged(Id, Email));
        TrackChange(nameof(UserEmailChanged));
    }

    public void ChangeMobile(IUserRepository userRepository, string mobile)
    {
        if (Mobile == mobile)
        {
            return;
        }

        // A blank value passes CheckPolicies, since the mobile is optional.
        Mobile = mobile;
        Account.SetMobileConfirmed(false);
        CheckPolicies(userRepository);

        AddDomainEvent(new UserMobileChanged(Id, Mobile));
        TrackChange(nameof(UserMobileChanged));
    }

    public void ChangeName(IUserRepository userRepository, string name)
    {
        if (Name == name)
        {
            return;
        }

        Name = name;
        CheckPolicies(userRepository);

        AddDomainEvent(new UserNameChanged(Id, Name));
        TrackChange(nameof(UserNameChanged));
    }

    public void SetTwoFactorState(TwoFactorState twoFactorState)
    {
        if (Account.TwoFactorState == twoFactorState)
        {
            return;
        }

        Account.SetTwoFactorState(twoFactorState);

        AddDomainEvent(new UserTwoFactorStateSet(Id, twoFactorState));
        TrackChange(nameof(UserTwoFactorStateSet));
    }

    public void EnableTwoFactor()
    {
        if (Account.TwoFactorEnabled)
        {
            return;
        }

        Account.SetTwoFactorEnabled(true);

        AddDomainEvent(new UserTwoFactorEnabled(Id));
        TrackChange(nameof(UserTwoFactorEnabled));
    }

    public void DisableTwoFactor()
    {
        if (!Account.TwoFactorEnabled)
        {
            return;
        }

        Account.SetTwoFactorEnabled(false);

        AddDomainEvent(new UserTwoFactorDisabled(Id));
        TrackChange(nameof(UserTwoFactorDisabled));
    }

    public void Ban()
    {
        if (Account.IsBanned)
        {
            return;
        }

        Account.SetIsBanned(true);

        AddDomainEvent(new UserBanned(Id));
        TrackChange(nameof(UserBanned));
    }

    public void Unban()
    {
        if (!Account.IsBanned)
        {
            return;
        }

        Account.SetIsBanned(false);

        AddDomainEvent(new UserUnBanned(Id));
        TrackChange(nameof(UserUnBanned));
    }

    public void ConfirmMobile()
    {
        if (Account.MobileConfirmed)
        {
            return;
        }

        Account.SetMobileConfirmed(true);

        AddDomainEvent(new UserMobileConfirmed(Id));
        TrackChange(nameof(UserMobileConfirmed));
    }

    public void ConfirmEmail()
    {
        if (Account.EmailConfirmed)
        {
            return;
        }

        Account.SetEmailConfirmed(true);

        AddDomainEvent(new UserEmailConfirmed(Id));
        TrackChange(nameof(UserEmailConfirmed));
    }

    /// <summary>
    /// Unlike ChangePassword, this path checks no minimum length.
    /// </summary>
    public void ResetPassword(IPasswordService passwordService, string password)
    {
        Account.ResetPassword(passwordService, password);

        AddDomainEvent(new UserPasswordReset(Id));
        TrackChange(nameof(UserPasswordReset));
    }

    public void ChangePassword(IPasswordService passwordService, string password)
    {
        Account.ChangePassword(passwordService, password);

        AddDomainEvent(new UserPasswordChanged(Id));
        TrackChange(nameof(UserPasswordChanged));
    }

    /// <summary>
    /// Raises no event; throws on lockout, ban or a wrong password.
    /// </summary>
    public void ValidatePassword(IPasswordService passwordService, string password)
    {
        Account.ValidatePassword(passwordService, password);
    }

    /// <summary>
    /// List&lt;string&gt;.Contains compares ordinally, so a role that differs only in case is added
    /// as a second entry.
    /// </summary>
    public void AddRole(string role)
    {
        if (Roles.Contains(role))
        {
            return;
        }

        Roles.Add(role);

        AddDomainEvent(new UserRoleAdded(Id, role));
        TrackChange(nameof(UserRoleAdded));
    }

    public void UpdateRoles(List<string> roles)
    {
        // Order-sensitive: replacing [a, b] with [b, a] counts as a change and raises the event. A
        // null list throws from SequenceEqual.
        if (Roles.SequenceEqual(roles))
        {
            return;
        }

        // The caller's list itself becomes Roles.
        Roles = roles;

        AddDomainEvent(new UserRolesUpdated(Id, roles));
        TrackChange(nameof(UserRolesUpdated));
    }

    public void UpdateRoleName(string oldRoleName, string newRoleName)
    {
        var roleExists = Roles.Any(roleName => roleName == oldRoleName);

        if (!roleExists)
        {
            return;
        }

        // Every matching entry is renamed: [admin, x, admin] with admin renamed to root gives
        // [root, x, root].
        var roles = new List<string>();

        foreach (var role in Roles)
        {
            roles.Add(role == oldRoleName ? newRoleName : role);
        }

        Roles = roles;
        AddDomainEvent(new UserRoleNameUpdated(Id, oldRoleName, newRoleName));
        TrackChange(nameof(UserRoleNameUpdated));
    }

    public void Lockout()
    {
        // Account.Lockout ignores calls while locked, but the failure event is still raised on
        // every call. UserLockedout is raised whenever the account ends the call locked, including
        // when it already was.
        Account.Lockout();

        AddDomainEvent(new UserLoginFailed(Id));
        TrackChange(nameof(UserLoginFailed));

        if (Account.IsLocked())
        {
            AddDomainEvent(new UserLockedout(Id));
            TrackChange(nameof(UserLockedout));
        }
    }

    public void Unlock()
    {
        // Only a currently locked account is reset, so a failure count below the limit is kept.
        if (!Account.IsLocked())
        {
            return;
        }

        Account.Unlock();

        AddDomainEvent(new UserUnlocked(Id));
        TrackChange(nameof(UserUnlocked));
    }

    public bool IsLockedOut()
    {
        return Account.IsLocked();
    }

    public void SetLastLoginTimeToNow()
    {
        Account.SetLastLoginTimeToNow();

        // The event carries the timestamp Account has just set, so both agree.
        AddDomainEvent(new UserLastLoginTimeSet(Id, Account.LastLoginTime.DateTime));
        TrackChange(nameof(UserLastLoginTimeSet));
    }

    private void CheckPolicies(IUserRepository userRepository)
    {
        if (Name.IsNullOrEmptyOrWhiteSpace())
        {
            throw UserExceptions.NameIsRequired();
        }

        ValidateEmail(userRepository);
        ValidateMobile(userRepository);
    }

    private void ValidateMobile(IUserRepository userRepository)
    {
        // The mobile is optional: a blank value skips both the format check and the uniqueness
        // check.
        if (Mobile.IsNullOrEmptyOrWhiteSpace())
        {
            return;
        }

        if (!InputValidator.IsValidMobile(Mobile))
        {
            throw UserExceptions.MobileIsNotValid();
        }

        if (!userRepository.MobileIsUnique(Id, Mobile))
        {
            throw UserExceptions.MobileMustBeUnique();
        }
    }

    private void ValidateEmail(IUserRepository userRepository)
    {
        if (Email.IsNullOrEmptyOrWhiteSpace())
        {
            throw UserExceptions.EmailIsRequired();
        }

        if (!InputValidator.IsValidEmail(Email))
        {
            throw UserExceptions.EmailIsNotValid();
        }

        if (!userRepository.EmailIsUnique(Id, Email))
        {
            throw UserExceptions.EmailMustBeUnique();
        }
    }

    public Otp CreateOtp(IPasswordService passwordService, string password, string contact, OtpType type)
    {
        // The contact must equal the current mobile or email. A null contact passes this check
        // when Mobile is also null, but Otp.Create then throws OtpContactIsRequired.
        if (contact != Mobile && contact != Email)
        {
            throw UserExceptions.OtpContactIsWrong(contact);
        }

        var otp = Otp.Create(passwordService, password, contact, type);

        // Earlier codes are not deactivated here, so a second code made while one is still active
        // breaks the one-active-OTP rule that CheckInvariants tests.
        Otps.Add(otp);

        // A contact equal to the email is typed Email; any other contact that passed the check
        // above is the mobile.
        var contactType = contact == Email ? ContactType.Email : ContactType.Mobile;

        AddDomainEvent(new OtpCreated(Id, otp.Id, contact, contactType, type, password));
        TrackChange(nameof(OtpCreated));

        return otp;
    }

    public void ValidateOtp(IPasswordService passwordService, string otpId, string password)
    {
        // The account checks come first, so a locked or banned user is refused before the code is
        // looked up.
        Account.ValidateAccount();

        var otp = GetOtpById(otpId);
        otp.Validate(passwordService, password);
    }

    public void SetOtpAsUsed(string otpId)
    {
        var otp = GetOtpById(otpId);
        otp.SetAsUsed();

        AddDomainEvent(new OtpSetAsUsed(otpId));
        TrackChange(nameof(OtpSetAsUsed));
    }

    public Otp GetOtpById(string otpId)
    {
        // A missing id and a used or expired code both throw the same ActiveOtpNotFound.
        // ValidateOtp and SetOtpAsUsed therefore refuse such codes at lookup.
        var otp = Otps.FirstOrDefault(x => x.Id == otpId);

        if (otp is null || !otp.IsActive())
        {
            throw UserExceptions.ActiveOtpNotFound();
        }

        return otp;
    }

    protected override void CheckInvariants()
    {
        var specification = new UserCanNotHaveMoreThanOneActiveOtp();

        if (!specification.IsSatisfiedBy(this))
        {
            throw UserExceptions.UserCanNotHaveMoreThanOneActiveOtp();
        }
    }
}

/// <summary>
/// A user satisfies it with zero or one active OTP. Two codes created within two minutes of each
/// other, with neither used, fail it.
/// </summary>
internal class UserCanNotHaveMoreThanOneActiveOtp : SeldeLia.DevKit.Domain.Specifications.ISpecification<User>
{
    public bool IsSatisfiedBy(User user)
    {
        return user.Otps.Count(o => o.IsActive()) <= 1;
    }
}
