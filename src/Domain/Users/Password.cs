/*
 * A salted password hash: Create asks the service for a salt of size 5 and then a hash of the
 * input with that salt. IsValid rehashes a candidate with the stored salt and compares the two
 * strings.
 */
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Domain.ValueObjects;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record Password : BaseValueObject
{
    private const int PASSWORD_SALT_SIZE = 5;

    public string Salt { get; private set; }
    public string Hash { get; private set; }

    private Password(string salt, string hash)
    {
        Salt = salt;
        Hash = hash;
        CheckPolicies();
    }

    public static Password Create(IPasswordService passwordService, string password)
    {
        var salt = passwordService.CreatePasswordSalt(PASSWORD_SALT_SIZE);
        var hash = passwordService.CreatePasswordHash(password, salt);

        return new Password(salt, hash);
    }

    public static Password CreateEmpty()
    {
        return new Password(string.Empty, string.Empty);
    }

    public bool IsValid(IPasswordService passwordService, string password)
    {
        // A match needs the service to give the same hash for the same input and salt.
        var hashedPassword = passwordService.CreatePasswordHash(password, Salt);

        return Hash == hashedPassword;
    }

    protected override void CheckPolicies()
    {
        // Both empty is the placeholder from CreateEmpty and passes; exactly one of them empty
        // throws PasswordIsRequired.
        if (Salt.IsNullOrEmptyOrWhiteSpace() && Hash.IsNullOrEmptyOrWhiteSpace())
        {
            return;
        }
        
        if (Salt.IsNullOrEmptyOrWhiteSpace())
        {
            throw UserExceptions.PasswordIsRequired();
        }
        
        if (Hash.IsNullOrEmptyOrWhiteSpace())
        {
            throw UserExceptions.PasswordIsRequired();
        }
    }
}
