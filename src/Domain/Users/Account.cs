/*
 * Holds a user's sign-in state: the salted password, contact confirmations, two-factor settings,
 * ban flag and the failed-attempt lockout. The factories choose between a hashed password and an
 * empty placeholder. The password methods pass the hashing service on to Password.
 * ValidatePassword runs ValidateAccount before comparing hashes, so a lockout or ban is reported
 * ahead of a wrong password. Lockout, IsLocked and Unlock share FailedLoginAttempts and
 * LockoutEndTime, which only Lockout and Unlock change.
 */
using SeldeLia.DevKit.Domain.ValueObjects;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record Account : BaseValueObject
{
    /// <summary>
    /// The fourth counted failure starts a lockout.
    /// </summary>
    private const int MAX_FAILED_ATTEMPTS = 4;
    private const int LOCKOUT_DURATION_MINUTES = 15;
    private const int PASSWORD_MIN_LENGTH = 8;

    public Password Password { get; private set; }
    public bool MobileConfirmed { get; private set; }
    public bool EmailConfirmed { get; private set; }
    public bool TwoFactorEnabled { get; private set; }
    public TwoFactorState TwoFactorState { get; private set; }
    public Timestamp LockoutEndTime { get; private set; }
    public Timestamp LastLoginTime { get; private set; }
    public int FailedLoginAttempts { get; private set; }
    public bool IsBanned { get; private set; }

    /// <summary>
    /// Used by CreateWithoutPassword; Password.CreateEmpty gives an empty salt and hash, which
    /// Password's own checks accept.
    /// </summary>
    private Account()
    {
        Password = Password.CreateEmpty();
    }

    private Account(IPasswordService passwordService, string password)
    {
        Password = Password.Create(passwordService, password);
    }

    public static Account CreateWithPassword(IPasswordService passwordService, string password)
    {
        // CreateWithPassword and ChangePassword enforce the minimum length; ResetPassword hashes
        // the generated code it is given.
        if (password.Length < PASSWORD_MIN_LENGTH)
        {
            throw UserExceptions.PasswordLengthIsLessThanRequired(PASSWORD_MIN_LENGTH);
        }

        return new Account(passwordService, password);
    }

    public static Account CreateWithoutPassword()
    {
        return new Account();
    }

    /// <summary>
    /// Counts one failed login, and calls made while locked are ignored. Trace: counts 1, 2 and 3
    /// set no end time; the fourth call gives 4 and sets the end to now plus 15 minutes. The count
    /// is not reset when that time passes, so the next call after it gives 5 and locks again at
    /// once.
    /// </summary>
    public void Lockout()
    {
        if (IsLocked())
        {
            return;
        }

        FailedLoginAttempts++;

        if (FailedLoginAttempts >= MAX_FAILED_ATTEMPTS)
        {
            LockoutEndTime = Timestamp.Create(DateTime.UtcNow.AddMinutes(LOCKOUT_DURATION_MINUTES));
        }
    }

    public void Unlock()
    {
        FailedLoginAttempts = 0;
        // Clearing the end time makes IsLocked return false without looking at the clock.
        LockoutEndTime = null;
    }

    public bool IsLocked()
    {
        if (LockoutEndTime == null)
        {
            return false;
        }

        // Strictly later than now, so the account counts as unlocked from the exact end instant
        // on.
        return LockoutEndTime.DateTime > DateTime.UtcNow;
    }

    public void SetIsBanned(bool value)
    {
        IsBanned = value;
    }

    public void SetEmailConfirmed(bool value)
    {
        EmailConfirmed = value;
    }

    public void SetMobileConfirmed(bool value)
    {
        MobileConfirmed = value;
    }

    public void SetTwoFactorState(TwoFactorState twoFactorState)
    {
        TwoFactorState = twoFactorState;
    }

    public void SetTwoFactorEnabled(bool value)
    {
        TwoFactorEnabled = value;
    }

    public void SetLastLoginTimeToNow()
    {
        LastLoginTime = Timestamp.CreateUtcNow();
    }

    public void ResetPassword(IPasswordService passwordService, string password)
    {
        Password = Password.Create(passwordService, password);
    }

    public void ChangePassword(IPasswordService passwordService, string password)
    {
        if (password.Length < PASSWORD_MIN_LENGTH)
        {
            throw UserExceptions.PasswordLengthIsLessThanRequired(PASSWORD_MIN_LENGTH);
        }

        Password = Password.Create(passwordService, password);
    }

    public void ValidatePassword(IPasswordService passwordService, string password)
    {
        ValidateAccount();

        if (!Password.IsValid(passwordService, password))
        {
            throw UserExceptions.InvalidPassword();
        }
    }

    public void ValidateAccount()
    {
        // The lockout is checked before the ban, so an account that is both locked and banned
        // reports the lockout.
        if (IsLocked())
        {
            throw UserExceptions.UserIsLockedOut();
        }

        if (IsBanned)
        {
            throw UserExceptions.UserIsBanned();
        }
    }

    protected override void CheckPolicies()
    {
    }
}
