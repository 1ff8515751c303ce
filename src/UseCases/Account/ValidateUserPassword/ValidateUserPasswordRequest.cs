/*
 * Query asking whether a password matches the account with the given email, answered as a bool.
 * Optional QueryOptions go to the base query. Both values are set once, are required and have
 * localized labels, and Password is marked DoNotLog.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Attributes;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Core.Resources;
using System.ComponentModel.DataAnnotations;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.ValidateUserPassword
{
    internal class ValidateUserPasswordRequest : BaseQuery<bool>
    {
        /// <summary>
        /// Options default to null, and that is what the base receives when the caller omits them.
        /// </summary>
        public ValidateUserPasswordRequest(string email, string password, QueryOptions? options = null)
            : base(options)
        {
            Email = email;
            Password = password;
        }

        [Display(Name = nameof(AuthorizationResource.User_Email), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        [ValidateEmail(ErrorMessageResourceName = nameof(CoreResource.Invalid), ErrorMessageResourceType = typeof(CoreResource))]
        public string Email { get; }

        [Display(Name = nameof(AuthorizationResource.User_Password), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        [DoNotLog]
        public string Password { get; }
    }
}
