using System.Security.Cryptography;
using System.Text;
using SeldeLia.DevKit.Authorization.Domain.Users;

namespace SeldeLia.DevKit.Authorization.Infrastructure;

/// <summary>
/// Salts are random bytes; hashes are PBKDF2 (SHA-256) of the password with the salt, both kept as
/// Base64.
/// </summary>
internal class PasswordService : IPasswordService
{
    private const int HASH_ITERATIONS = 10000;
    private const int HASH_SIZE = 32;

    public string CreatePasswordSalt(int size)
    {
        return Convert.ToBase64String(RandomNumberGenerator.GetBytes(size));
    }

    public string CreatePasswordHash(string password, string salt)
    {
        var hash = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), Encoding.UTF8.GetBytes(salt),
            HASH_ITERATIONS, HashAlgorithmName.SHA256, HASH_SIZE);

        return Convert.ToBase64String(hash);
    }
}
