/*
 * Command to ban or unban the user with the given id; IsBanned true bans and false unbans.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserIsBanned
{
    internal class SetUserIsBannedRequest : BaseCommand
    {
        public SetUserIsBannedRequest(string userId, bool isBanned)
        {
            UserId = userId;
            IsBanned = isBanned;
        }
        public string UserId { get; }

        public bool IsBanned { get; }
    }
}
