/*
 * One-time password contract: sending two-factor or confirmation codes, fetching a code record by
 * id, and verifying a code, which returns authentication data as login does.
 */
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Otps;

public interface IOtpService
{
    Task<Result<GetAuthenticationDto>> VerifyOtp(string otpId, VerifyOtpDto input);

    Task<Result<GetOtpDto>> GetOtpById(string otpId);

    Task<Result<CommandResult>> SendTwoFactorOtp(SendOtpDto input);

    Task<Result<CommandResult>> SendConfirmationOtp(SendOtpDto input);
}
