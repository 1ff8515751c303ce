/*
 * Command naming, by email, the user to lock out; Email is read-only once constructed.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.LockoutUser
{
    internal class LockoutUserRequest : BaseCommand
    {
        /// <summary>
        /// Leaves Email null.
        /// </summary>
        public LockoutUserRequest() { }

        public LockoutUserRequest(string email)
        {
            Email = email;
        }

        public string Email { get; }
    }
}
