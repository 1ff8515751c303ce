/*
 * Carries the name and email for creating an account without a password. Both are set once in the
 * constructor, are required and have localized labels. Email must also pass ValidateEmail, which
 * reports the Invalid message.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Attributes;
using SeldeLia.DevKit.Core.Resources;
using System.ComponentModel.DataAnnotations;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUserWithoutPassword
{
    internal class RegisterUserWithoutPasswordRequest : BaseCommand
    {
        public RegisterUserWithoutPasswordRequest(string email, string name)
        {
            Email = email;
            Name = name;
        }

        [Display(Name = nameof(AuthorizationResource.Name), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        public string Name { get; }

        /// <summary>
        /// Unlike the password-based registration, no user type is carried; the handler always
        /// calls RegisterUserWithoutPassword regardless of any other input.
        /// </summary>
        [Display(Name = nameof(AuthorizationResource.User_Email), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        [ValidateEmail(ErrorMessageResourceName = nameof(CoreResource.Invalid), ErrorMessageResourceType = typeof(CoreResource))]
        public string Email { get; }
    }
}
