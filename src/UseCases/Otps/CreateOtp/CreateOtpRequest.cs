/*
 * Command asking to create a one-time password for a user, carrying the contact and OtpType passed
 * to the user's CreateOtp; CreateOtpUseCase handles it.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.CreateOtp;

internal class CreateOtpRequest : BaseCommand
{
    public CreateOtpRequest(string userId, string contact, OtpType type)
    {
        UserId = userId;
        Contact = contact;
        Type = type;
    }

    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string UserId { get; }

    /// <summary>
    /// Required cannot fail on a non-nullable enum, so any Type value passes validation, including
    /// the default.
    /// </summary>
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public OtpType Type { get; }

    [Display(Name = nameof(AuthorizationResource.Otp_Contact),
        ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string Contact { get; }
}
