/*
 * Command naming, by email, the user to unlock; Email is read-only after construction.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.UnlockUser
{
    internal class UnlockUserRequest : BaseCommand
    {
        /// <summary>
        /// Leaves Email null.
        /// </summary>
        public UnlockUserRequest() { }

        public UnlockUserRequest(string email)
        {
            Email = email;
        }

        public string Email { get; }
    }
}
