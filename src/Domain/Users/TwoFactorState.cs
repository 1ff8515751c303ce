/*
 * Tracks a two-factor step: none, code awaiting sending, or awaiting verification.
 */
namespace SeldeLia.DevKit.Authorization.Domain.Users;

public enum TwoFactorState
{
    None = 0,
    CodeSendingPending = 1,
    CodeVerificationPending = 2
}
