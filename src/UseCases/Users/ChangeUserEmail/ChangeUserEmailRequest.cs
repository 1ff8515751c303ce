/*
 * Command carrying a new email address for the calling user. The user id is not part of it,
 * because ChangeUserEmailUseCase takes it from the current user. The email must be present and
 * must pass ValidateEmail.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Attributes;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserEmail;

internal class ChangeUserEmailRequest : BaseCommand
{
    public ChangeUserEmailRequest(string email)
    {
        Email = email;
    }

    [Display(Name = nameof(AuthorizationResource.User_Email),
        ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    [ValidateEmail(ErrorMessageResourceName = nameof(CoreResource.Invalid),
        ErrorMessageResourceType =
            typeof(CoreResource))]
    public string Email { get; }
}
