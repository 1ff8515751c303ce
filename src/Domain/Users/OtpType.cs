/*
 * Kinds of one-time password: two-factor login, confirmation, or password reset.
 */
namespace SeldeLia.DevKit.Authorization.Domain.Users;

public enum OtpType
{
    TwoFactor = 0,
    Confirmation = 1,
    ResetPassword = 2
}
