/*
 * Declares salt creation of a given size and salted password hashing, both returning strings.
 */
namespace SeldeLia.DevKit.Authorization.Domain.Users;

public interface IPasswordService
{
    string CreatePasswordSalt(int size);
    string CreatePasswordHash(string password, string salt);
}
