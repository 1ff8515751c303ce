/*
 * User contract covering registration, lookup by id, changing email, mobile or name, searching
 * into a SearchOutputDto, and counting users; each call wraps its outcome in a Result.
 */
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Users;

public interface IUserService
{
    Task<Result<CommandResult>> RegisterUser(RegisterUserDto input);

    Task<Result<GetUserDto>> GetUserById(string userId);

    Task<Result<CommandResult>> ChangeEmail(ChangeUserEmailDto input);

    Task<Result<CommandResult>> ChangeMobile(ChangeUserMobileDto input);

    Task<Result<CommandResult>> ChangeName(ChangeUserNameDto input);

    Task<Result<SearchOutputDto<GetUserDto>>> SearchUsers(SearchUsersInputDto input);

    Task<Result<long>> GetUsersCount();
}
