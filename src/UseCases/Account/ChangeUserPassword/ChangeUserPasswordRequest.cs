/*
 * Carries the old and new password for a password-change command, with validation metadata on
 * both. Each property is read-only and set once in the constructor. The Display and Required
 * attributes attach localized labels and a required-field message from the resource classes, and
 * DoNotLog marks the values for exclusion from logging.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Attributes;
using SeldeLia.DevKit.Core.Resources;
using System.ComponentModel.DataAnnotations;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.ChangeUserPassword
{
    internal class ChangeUserPasswordRequest : BaseCommand
    {
        public ChangeUserPasswordRequest(string oldPassword, string newPassword)
        {
            OldPassword = oldPassword;
            NewPassword = newPassword;
        }

        /// <summary>
        /// Under data-annotations rules, Required fails for a null, empty or whitespace-only string
        /// when the command is validated.
        /// </summary>
        [Display(Name = nameof(AuthorizationResource.User_OldPassword), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        [DoNotLog]
        public string OldPassword { get; }

        [Display(Name = nameof(AuthorizationResource.User_NewPassword), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        [DoNotLog]
        public string NewPassword { get; }
    }
}
