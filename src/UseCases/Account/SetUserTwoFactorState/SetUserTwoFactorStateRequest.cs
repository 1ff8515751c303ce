/*
 * Command carrying a user id and the TwoFactorState value to assign to that user. Neither property
 * has validation attributes, so any enum value passes through to the domain.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Domain.Users;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserTwoFactorState
{
    internal class SetUserTwoFactorStateRequest : BaseCommand
    {
        public SetUserTwoFactorStateRequest(string userId, TwoFactorState twoFactorState)
        {
            UserId = userId;
            TwoFactorState = twoFactorState;
        }
        public string UserId { get; }

        public TwoFactorState TwoFactorState { get; }
    }
}
