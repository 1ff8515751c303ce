/*
 * Runs the account sign-in and sign-up flows by sending queries and commands through the request
 * dispatcher inherited from ApplicationService. Each step's Result either ends the method early
 * with its errors or feeds the next step, and the outcome is a GetAuthenticationDto. Login and the
 * passwordless method share one order: find the user, check the password or the ban, require email
 * confirmation with a new OTP, require two-factor, and otherwise stamp the login time. Global
 * switches in AuthorizationSettings combine with per-user account flags to pick the branch, and
 * the last four methods each forward one command.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Infrastructure;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Authorization.UseCases.Account.ChangeUserPassword;
using SeldeLia.DevKit.Authorization.UseCases.Account.LockoutUser;
using SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUser;
using SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUserWithoutPassword;
using SeldeLia.DevKit.Authorization.UseCases.Account.ResetUserPassword;
using SeldeLia.DevKit.Authorization.UseCases.Account.SetUserIsBanned;
using SeldeLia.DevKit.Authorization.UseCases.Account.SetUserLastLoginTime;
using SeldeLia.DevKit.Authorization.UseCases.Account.SetUserTwoFactor;
using SeldeLia.DevKit.Authorization.UseCases.Account.SetUserTwoFactorState;
using SeldeLia.DevKit.Authorization.UseCases.Account.UnlockUser;
using SeldeLia.DevKit.Authorization.UseCases.Account.ValidateUserPassword;
using SeldeLia.DevKit.Authorization.UseCases.Otps.CreateOtp;
using SeldeLia.DevKit.Authorization.UseCases.Otps.GetOtpById;
using SeldeLia.DevKit.Authorization.UseCases.Users.GetUserByEmail;
using SeldeLia.DevKit.Authorization.UseCases.Users.IsEmailRegistered;
using SeldeLia.DevKit.Core.Helpers;
using Microsoft.Extensions.Localization;

namespace SeldeLia.DevKit.Authorization.Services.Account;

public class AccountService : ApplicationService, IAccountService
{
    /// <summary>
    /// Its Settings flags ForceEmailConfirmationOnRegister, EnableTwoFactor and EnableRegister
    /// choose branches in the sign-in methods, each read at the point of its check.
    /// </summary>
    private readonly AuthorizationSettings _authorizationSettings;
    /// <summary>
    /// Used only for the banned-user failure message in the passwordless path.
    /// </summary>
    private readonly IStringLocalizer<AuthorizationResource> _localizer;

    public AccountService(IRequestDispatcher requestDispatcher,
        AuthorizationSettings authorizationSettings,
        IStringLocalizer<AuthorizationResource> localizer) : base(requestDispatcher)
    {
        _authorizationSettings = authorizationSettings;
        _localizer = localizer;
    }

    /// <summary>
    /// Each failure returns at once, so an unknown email fails before any password check and sends
    /// no lockout. Only a user who passes every branch is unlocked and gets a login time; one
    /// stopped at confirmation or two-factor gets neither.
    /// </summary>
    public async Task<Result<GetAuthenticationDto>> Login(UserLoginDto input)
    {
        var findUserResult = await _requestDispatcher
            .SendQuery(new GetUserByEmailRequest(input.Email));
        if (findUserResult.IsFailure)
            return Result.Failure<GetAuthenticationDto>(findUserResult.Errors);
        var user = findUserResult.Value;
        // Validation is a separate query by email and password; the user loaded above is still the
        // one whose account flags are checked below.
        var validateUserPasswordResult = await _requestDispatcher
            .SendQuery(new ValidateUserPasswordRequest(input.Email, input.Password));
        if (validateUserPasswordResult.IsFailure)
        {
            // Each wrong password sends a lockout command whose Result is not checked, so the
            // caller sees the password errors rather than any lockout error.
            await _requestDispatcher
                .SendCommand(new LockoutUserRequest(input.Email));
            return Result.Failure<GetAuthenticationDto>(validateUserPasswordResult.Errors);
        }

        // Checked before two-factor, so an unconfirmed user under forced confirmation never
        // reaches that step. The create command yields only an entity id, so the OTP is read back
        // by that id to put it in the DTO.
        if (!user.Account.EmailConfirmed && _authorizationSettings.Settings.ForceEmailConfirmationOnRegister)
        {
            var createOtpResult = await _requestDispatcher
                .SendCommand(new CreateOtpRequest(user.Id, input.Email, OtpType.Confirmation));
            if (createOtpResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(createOtpResult.Errors);
            var otpResult = await _requestDispatcher
                .SendQuery(new GetOtpByIdRequest(createOtpResult.Value.EntityId));
            if (otpResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(otpResult.Errors);
            return Result.Success(new GetAuthenticationDto()
            {
                User = user,
                Otp = otpResult.Value,
                LoginStatus = LoginStatus.EmailConfirmationIsRequired
            });
        }

        // Both the user's TwoFactorEnabled flag and the global EnableTwoFactor switch must be
        // true; either one false falls through to a plain success.
        if (user.Account.TwoFactorEnabled && _authorizationSettings.Settings.EnableTwoFactor)
        {
            // Set on the in-memory user first so the returned DTO shows the pending state; if the
            // command fails, no DTO is returned.
            user.Account.TwoFactorState = TwoFactorState.CodeSendingPending;
            var setTwoFactorResult = await _requestDispatcher
                .SendCommand(new SetUserTwoFactorStateRequest(user.Id, TwoFactorState.CodeSendingPending));
            if (setTwoFactorResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(setTwoFactorResult.Errors);
            return Result.Success(new GetAuthenticationDto()
            {
                User = user,
                LoginStatus = LoginStatus.TwoFactorAuthenticationIsRequired,
            });
        }

        // Neither the unlock nor the login-time command has its Result checked, so a failure in
        // either still ends in Success.
        await _requestDispatcher
            .SendCommand(new UnlockUserRequest(input.Email));
        await _requestDispatcher
            .SendCommand(new SetUserLastLoginTimeRequest(user.Id));
        return Result.Success(new GetAuthenticationDto()
        {
            User = user,
            LoginStatus = LoginStatus.Success,
        });
    }

    /// <summary>
    /// Registers an ordinary UserType.User, then reads it back by email to get the stored user
    /// whose Id the OTP and login-time commands need. There is no two-factor branch and no unlock
    /// here.
    /// </summary>
    public async Task<Result<GetAuthenticationDto>> RegisterUser(RegisterUserDto input)
    {
        var registerUserResult = await _requestDispatcher
            .SendCommand(new RegisterUserRequest(input.Email, input.Password, UserType.User, input.Name));
        if (registerUserResult.IsFailure)
            return Result.Failure<GetAuthenticationDto>(registerUserResult.Errors);
        var getUserResult = await _requestDispatcher
            .SendQuery(new GetUserByEmailRequest(input.Email));
        if (getUserResult.IsFailure)
            return Result.Failure<GetAuthenticationDto>(getUserResult.Errors);
        var user = getUserResult.Value;
        // Under forced confirmation a new user leaves with EmailConfirmationIsRequired and an OTP,
        // and no login time is stamped.
        if (_authorizationSettings.Settings.ForceEmailConfirmationOnRegister)
        {
            var createOtpResult = await _requestDispatcher
                .SendCommand(new CreateOtpRequest(user.Id, input.Email, OtpType.Confirmation));
            if (createOtpResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(createOtpResult.Errors);
            var otpResult = await _requestDispatcher
                .SendQuery(new GetOtpByIdRequest(createOtpResult.Value.EntityId));
            if (otpResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(otpResult.Errors);
            return Result.Success(new GetAuthenticationDto()
            {
                User = user,
                Otp = otpResult.Value,
                LoginStatus = LoginStatus.EmailConfirmationIsRequired
            });
        }

        // Without forced confirmation the new user counts as signed in at once; the login-time
        // Result is ignored.
        await _requestDispatcher
            .SendCommand(new SetUserLastLoginTimeRequest(user.Id));
        return Result.Success(new GetAuthenticationDto()
        {
            User = user,
            LoginStatus = LoginStatus.Success,
        });
    }

    /// <summary>
    /// Signs in by email alone, so no password check and no lockout; an unknown email is registered
    /// first when EnableRegister is on.
    /// </summary>
    public async Task<Result<GetAuthenticationDto>> LoginOrRegisterWithoutPassword(string email, string name)
    {
        var isRegisteredResult = await _requestDispatcher
            .SendQuery(new IsEmailRegisteredRequest(email));
        if (isRegisteredResult.IsFailure)
            return Result.Failure<GetAuthenticationDto>(isRegisteredResult.Errors);
        // With an unknown email and EnableRegister off, nothing is created and the method still
        // goes on to the lookup below, whose Result then decides what is returned.
        if (!isRegisteredResult.Value)
        {
            if (_authorizationSettings.Settings.EnableRegister)
            {
                var registerResult = await _requestDispatcher
                    .SendCommand(new RegisterUserWithoutPasswordRequest(email, name));
                if (registerResult.IsFailure)
                    return Result.Failure<GetAuthenticationDto>(registerResult.Errors);
            }
        }

        // Read by email in every case, so a just-registered user and an existing one pass the same
        // checks.
        var findUserResult = await _requestDispatcher
            .SendQuery(new GetUserByEmailRequest(email));
        if (findUserResult.IsFailure)
            return Result.Failure<GetAuthenticationDto>(findUserResult.Errors);
        var user = findUserResult.Value;
        // This passwordless path checks the ban here; the password path gets it from
        // ValidateUserPassword.
        if (user.Account.IsBanned)
            return Result.Failure<GetAuthenticationDto>(_localizer[AuthorizationResource.User_Is_Banned]);
        if (!user.Account.EmailConfirmed && _authorizationSettings.Settings.ForceEmailConfirmationOnRegister)
        {
            var createOtpResult = await _requestDispatcher
                .SendCommand(new CreateOtpRequest(user.Id, email, OtpType.Confirmation));
            if (createOtpResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(createOtpResult.Errors);
            var otpResult = await _requestDispatcher
                .SendQuery(new GetOtpByIdRequest(createOtpResult.Value.EntityId));
            if (otpResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(otpResult.Errors);
            return Result.Success(new GetAuthenticationDto()
            {
                User = user,
                Otp = otpResult.Value,
                LoginStatus = LoginStatus.EmailConfirmationIsRequired
            });
        }

        if (user.Account.TwoFactorEnabled && _authorizationSettings.Settings.EnableTwoFactor)
        {
            var setTwoFactorResult = await _requestDispatcher
                .SendCommand(new SetUserTwoFactorStateRequest(user.Id, TwoFactorState.CodeSendingPending));
            // Set after the command here, but only the success path returns the user, so the DTO
            // still shows CodeSendingPending.
            user.Account.TwoFactorState = TwoFactorState.CodeSendingPending;
            if (setTwoFactorResult.IsFailure)
                return Result.Failure<GetAuthenticationDto>(setTwoFactorResult.Errors);
            return Result.Success(new GetAuthenticationDto()
            {
                User = user,
                LoginStatus = LoginStatus.TwoFactorAuthenticationIsRequired,
            });
        }

        // No unlock is sent on this path, only the login-time stamp, whose Result is ignored.
        await _requestDispatcher
            .SendCommand(new SetUserLastLoginTimeRequest(user.Id));
        return Result.Success(new GetAuthenticationDto()
        {
            User = user,
            LoginStatus = LoginStatus.Success,
        });
    }

    /// <summary>
    /// This and the three methods below return the dispatcher's Result unchanged, with no settings
    /// checks of their own.
    /// </summary>
    public async Task<Result<CommandResult>> ResetUserPassword(ResetUserPasswordDto input) =>
        await _requestDispatcher
            .SendCommand(new ResetUserPasswordRequest(input.Contact));

    /// <summary>
    /// The request carries only the old and new passwords, no user id.
    /// </summary>
    public async Task<Result<CommandResult>> ChangeUserPassword(ChangeUserPasswordDto input) =>
        await _requestDispatcher
            .SendCommand(new ChangeUserPasswordRequest(input.OldPassword, input.NewPassword));

    public async Task<Result<CommandResult>> SetUserTwoFactor(string userId, bool value) =>
        await _requestDispatcher
            .SendCommand(new SetUserTwoFactorRequest(userId, value));

    public async Task<Result<CommandResult>> SetUserIsBanned(string userId, bool value) =>
        await _requestDispatcher
            .SendCommand(new SetUserIsBannedRequest(userId, value));
}
