/*
 * Carries the contact value whose owner's password is reset; the handler matches it as an email or
 * a mobile.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;
using System.ComponentModel.DataAnnotations;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.ResetUserPassword
{
    internal class ResetUserPasswordRequest : BaseCommand
    {
        public ResetUserPasswordRequest(string contact)
        {
            Contact = contact;
        }

        /// <summary>
        /// Required with a localized label. Its format is not checked here, since the handler tries
        /// it as an email and then as a mobile.
        /// </summary>
        [Display(Name = nameof(AuthorizationResource.Otp_Contact), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        public string Contact { get; }
    }
}
