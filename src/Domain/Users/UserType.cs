/*
 * Distinguishes ordinary user accounts from operator accounts by numeric value.
 */
namespace SeldeLia.DevKit.Authorization.Domain.Users;

public enum UserType
{
    User = 0,
    Operator = 1
}
