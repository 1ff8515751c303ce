/*
 * Handles one-time passwords: creating them for two-factor login or contact confirmation, reading
 * them, and verifying a submitted password. Verification chains dispatcher calls in a fixed order.
 * It reads the OTP, then its owning user, then validates the password, and only then applies the
 * type-specific change, marks the OTP used and records the login time. Any checked step that fails
 * stops the chain and passes its errors back as a failed Result.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Authorization.UseCases.Account.LockoutUser;
using SeldeLia.DevKit.Authorization.UseCases.Account.SetUserLastLoginTime;
using SeldeLia.DevKit.Authorization.UseCases.Account.SetUserTwoFactorState;
using SeldeLia.DevKit.Authorization.UseCases.Otps.CreateOtp;
using SeldeLia.DevKit.Authorization.UseCases.Otps.GetOtpById;
using SeldeLia.DevKit.Authorization.UseCases.Otps.SetOtpAsUsed;
using SeldeLia.DevKit.Authorization.UseCases.Otps.ValidateOtp;
using SeldeLia.DevKit.Authorization.UseCases.Users.ConfirmUserEmail;
using SeldeLia.DevKit.Authorization.UseCases.Users.ConfirmUserMobile;
using SeldeLia.DevKit.Authorization.UseCases.Users.GetUserById;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Otps;

internal class OtpService : ApplicationService, IOtpService
{
    public OtpService(IRequestDispatcher requestDispatcher) : base(requestDispatcher)
    {
    }

    public async Task<Result<GetAuthenticationDto>> VerifyOtp(string otpId, VerifyOtpDto input)
    {
        // The OTP is loaded first because its UserId decides which user is read and whose password
        // is validated.
        var getOtpByIdResult = await _requestDispatcher.SendQuery(new GetOtpByIdRequest(otpId));
        if(getOtpByIdResult.IsSuccess == false)
        {
            return Result.Failure<GetAuthenticationDto>(getOtpByIdResult.Errors);
        }
        var otp = getOtpByIdResult.Value;

        var getUserResult = await _requestDispatcher.SendQuery(new GetUserByIdRequest(otp.UserId));
        if(getUserResult.IsSuccess == false)
        {
            return Result.Failure<GetAuthenticationDto>(getUserResult.Errors);
        }
        var user = getUserResult.Value;

        var verifyOtpResult = await _requestDispatcher.SendQuery(new ValidateOtpRequest(otp.UserId, otp.Id, input.Password));
        if(verifyOtpResult.IsSuccess == false)
        {
            // A failed password check sends a lockout command for the user's email before the
            // errors are returned; the lockout command's own result is not inspected.
            await _requestDispatcher.SendCommand(new LockoutUserRequest(user.Email));
            return Result.Failure<GetAuthenticationDto>(verifyOtpResult.Errors);
        }

        if(getOtpByIdResult.Value.Type == OtpType.TwoFactor)
        {
            var setUserTwoFactorStateResult = await _requestDispatcher.SendCommand(new SetUserTwoFactorStateRequest(user.Id, TwoFactorState.None));
            // The local user copy is updated so the returned DTO shows the cleared state; if the
            // command failed, the method returns failure just below, so the changed copy is not
            // handed out.
            user.Account.TwoFactorState = TwoFactorState.None;
            if(setUserTwoFactorStateResult.IsSuccess == false)
            {
                return Result.Failure<GetAuthenticationDto>(setUserTwoFactorStateResult.Errors);
            }
        }

        if(getOtpByIdResult.Value.Type == OtpType.Confirmation)
        {
            // The OTP's contact decides what gets confirmed: a contact equal to the user's email
            // confirms the email, and any other contact is confirmed as a mobile number.
            if(otp.Contact == user.Email)
            {
                var confirmUserEmailResult = await _requestDispatcher.SendCommand(new ConfirmUserEmailRequest(otp.Contact));
                user.Account.EmailConfirmed = true;
                if(confirmUserEmailResult.IsSuccess == false)
                {
                    return Result.Failure<GetAuthenticationDto>(confirmUserEmailResult.Errors);
                }
            }
            else
            {
                var confirmUserMobileResult = await _requestDispatcher.SendCommand(new ConfirmUserMobileRequest(otp.Contact));
                user.Account.MobileConfirmed = true;
                if(confirmUserMobileResult.IsSuccess == false)
                {
                    return Result.Failure<GetAuthenticationDto>(confirmUserMobileResult.Errors);
                }
            }
        }

        // These two commands run only after every check has passed. Their results are not
        // inspected, so success is returned once both have been awaited.
        await _requestDispatcher.SendCommand(new SetOtpAsUsedRequest(otp.UserId, otp.Id));
        await _requestDispatcher.SendCommand(new SetUserLastLoginTimeRequest(user.Id));

        return Result.Success(new GetAuthenticationDto()
        {
            User = user,
            Otp = otp,
            LoginStatus = LoginStatus.Success
        });
    }

    public async Task<Result<GetOtpDto>> GetOtpById(string otpId)
    {
        return await _requestDispatcher.SendQuery(new GetOtpByIdRequest(otpId));
    }

    public async Task<Result<CommandResult>> SendTwoFactorOtp(SendOtpDto input)
    {    
        // Both send methods create an OTP the same way and differ only in its type, which later
        // picks the branch taken in VerifyOtp.
        return await _requestDispatcher.SendCommand(new CreateOtpRequest(input.UserId, input.Contact, OtpType.TwoFactor));
    }

    public async Task<Result<CommandResult>> SendConfirmationOtp(SendOtpDto input)
    {    
        return await _requestDispatcher.SendCommand(new CreateOtpRequest(input.UserId, input.Contact, OtpType.Confirmation));
    }
}
