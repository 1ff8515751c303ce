/*
 * Account contract for signing in with or without a password, registering, and managing a user's
 * password, two-factor setting and ban flag; every call returns a Result, with sign-in and
 * registration yielding authentication data and the rest a command result.
 */
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Account;

public interface IAccountService
{
    Task<Result<GetAuthenticationDto>> Login(UserLoginDto input);

    Task<Result<GetAuthenticationDto>> LoginOrRegisterWithoutPassword(
        string email,
        string name
    );

    Task<Result<GetAuthenticationDto>> RegisterUser(RegisterUserDto input);

    Task<Result<CommandResult>> ResetUserPassword(ResetUserPasswordDto input);

    Task<Result<CommandResult>> ChangeUserPassword(ChangeUserPasswordDto input);

    Task<Result<CommandResult>> SetUserTwoFactor(string userId, bool value);

    Task<Result<CommandResult>> SetUserIsBanned(string userId, bool value);
}
