/*
 * Query checking a submitted password against one OTP of a user; ValidateOtpUseCase answers it
 * with a bool. All three values are required, and only the password carries the DoNotLog
 * attribute.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Attributes;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.ValidateOtp;

internal class ValidateOtpRequest : BaseQuery<bool>
{
    public ValidateOtpRequest(string userId, string otpId, string password, QueryOptions? options = null) : base(options)
    {
        UserId = userId;
        OtpId = otpId;
        Password = password;
    }

    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string UserId { get; }

    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string OtpId { get; }

    [Display(Name = nameof(AuthorizationResource.Otp_Password),
        ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    [DoNotLog]
    public string Password { get; }
}
