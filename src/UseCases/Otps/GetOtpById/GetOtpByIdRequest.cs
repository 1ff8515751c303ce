/*
 * Query naming one OTP by its id; GetOtpByIdUseCase returns it as a GetOtpDto and passes the
 * options to the base.
 */
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.GetOtpById;

internal class GetOtpByIdRequest : BaseQuery<GetOtpDto>
{
    public GetOtpByIdRequest(string otpId, QueryOptions? options = null) : base(options)
    {
        OtpId = otpId;
    }

    public string OtpId { get; }
}
