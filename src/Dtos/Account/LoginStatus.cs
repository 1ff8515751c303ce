/*
 * Login outcome: success, or which extra step (email confirmation, two-factor) is still required.
 */
using SeldeLia.DevKit.Application.Dtos;

namespace SeldeLia.DevKit.Authorization.Dtos.Account;

public enum LoginStatus
{
    Success = 0,
    EmailConfirmationIsRequired = 1,
    TwoFactorAuthenticationIsRequired = 2
}
