/*
 * Command to turn two-factor on or off for the user with the given id; true enables and false
 * disables.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserTwoFactor
{
    internal class SetUserTwoFactorRequest : BaseCommand
    {
        public SetUserTwoFactorRequest(string userId, bool twoFactorEnabled)
        {
            UserId = userId;
            TwoFactorEnabled = twoFactorEnabled;
        }
        public string UserId { get; }

        public bool TwoFactorEnabled { get; }
    }
}
