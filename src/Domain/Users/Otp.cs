/*
 * A one-time code held by a user, stored salted and hashed through Password, tied to one contact
 * and valid for two minutes from creation. Validate rejects, in turn, a used code, an expired code
 * and a wrong code, each with its own exception. IsActive reports whether the code is both
 * unexpired and unused. SetAsUsed is the only way to retire a code before it expires.
 */
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Domain.Entities;
using SeldeLia.DevKit.Domain.ValueObjects;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public sealed class Otp : Entity
{
    private const int EXPIRES_IN_MINUTES = 2;

    public string Contact { get; private set; }
    public Password Password { get; private set; }
    public Timestamp ExpireDateTime { get; private set; }
    public bool IsUsed { get; private set; }
    public OtpType Type { get; private set; }

    private Otp(IPasswordService passwordService, string password, string contact, OtpType type)
    {
        Contact = contact;
        Password = Password.Create(passwordService, password);
        ExpireDateTime = Timestamp.Create(DateTime.UtcNow.AddMinutes(EXPIRES_IN_MINUTES));
        IsUsed = false;
        // Runs after Contact is set, so a null or blank contact throws OtpContactIsRequired before
        // the code is returned.
        CheckPolicies();
        Type = type;
    }

    public static Otp Create(IPasswordService passwordService, string password, string contact, OtpType type)
    {
        return new Otp(passwordService, password, contact, type);
    }

    public void Validate(IPasswordService passwordService, string password)
    {
        if (IsUsed)
        {
            throw UserExceptions.OtpHasBeenUsed();
        }

        // Checked before the hash, so an expired code reports expiry even when the code itself is
        // right.
        if (DateTime.UtcNow > ExpireDateTime.DateTime)
        {
            throw UserExceptions.OtpHasExpired();
        }

        if (!Password.IsValid(passwordService, password))
        {
            throw UserExceptions.InvalidOtp();
        }
    }

    public void SetAsUsed()
    {
        IsUsed = true;
    }

    public bool IsActive()
    {
        return DateTime.UtcNow < ExpireDateTime.DateTime && !IsUsed;
    }

    private void CheckPolicies()
    {
        if (Contact.IsNullOrEmptyOrWhiteSpace())
        {
            throw UserExceptions.OtpContactIsRequired();
        }
    }
}
