/*
 * Carries the data for registering an account: name, email, password and user type. Values are
 * fixed in the constructor. Data-annotation attributes give each text field a localized label and
 * a required-field message, and Password is marked DoNotLog.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Attributes;
using SeldeLia.DevKit.Core.Resources;
using System.ComponentModel.DataAnnotations;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUser
{
    internal class RegisterUserRequest : BaseCommand
    {
        public RegisterUserRequest(string email, string password, UserType userType, string name)
        {
            Email = email;
            Password = password;
            UserType = userType;
            Name = name;
        }

        [Display(Name = nameof(AuthorizationResource.Name), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        public string Name { get; }

        /// <summary>
        /// Email must pass both Required and ValidateEmail: a missing value fails Required, and a
        /// present but malformed one fails with the Invalid message.
        /// </summary>
        [Display(Name = nameof(AuthorizationResource.User_Email), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        [ValidateEmail(ErrorMessageResourceName = nameof(CoreResource.Invalid), ErrorMessageResourceType = typeof(CoreResource))]
        public string Email { get; }

        [Display(Name = nameof(AuthorizationResource.User_Password), ResourceType = typeof(AuthorizationResource))]
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        [DoNotLog]
        public string Password { get; }

        /// <summary>
        /// Has no validation attributes. The handler treats UserType.User one way and every other
        /// value as an operator registration.
        /// </summary>
        public UserType UserType { get; }
    }
}
