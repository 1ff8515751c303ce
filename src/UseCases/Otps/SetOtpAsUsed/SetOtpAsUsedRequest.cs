/*
 * Command naming a user and an OTP id to mark as used; unlike the other OTP requests, it has no
 * validation attributes.
 */
using SeldeLia.DevKit.Application.Commands;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.SetOtpAsUsed;

internal class SetOtpAsUsedRequest : BaseCommand
{
    public SetOtpAsUsedRequest(string userId, string otpId)
    {
        UserId = userId;
        OtpId = otpId;
    }

    public string UserId { get; }

    public string OtpId { get; }
}
