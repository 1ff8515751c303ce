/*
 * Exposes user account operations by mapping each call's input onto one command or query request
 * and handing it to the dispatcher from ApplicationService, returning its Result unchanged.
 * Registration, profile changes, lookup, search and counting are independent calls that share no
 * state beyond the dispatcher.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUser;
using SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserEmail;
using SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserMobile;
using SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserName;
using SeldeLia.DevKit.Authorization.UseCases.Users.GetUserById;
using SeldeLia.DevKit.Authorization.UseCases.Users.GetUsersCount;
using SeldeLia.DevKit.Authorization.UseCases.Users.SearchUsers;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Users;

internal class UserService : ApplicationService, IUserService
{
    public UserService(IRequestDispatcher requestDispatcher) : base(requestDispatcher)
    {
    }

    public async Task<Result<CommandResult>> RegisterUser(RegisterUserDto input)
    {
        // Uses the same request type as operator registration; the fixed UserType.User is what
        // tells the two apart.
        return await _requestDispatcher.SendCommand(new RegisterUserRequest(input.Email, input.Password, UserType.User, input.Name));
    }

    public async Task<Result<CommandResult>> ChangeEmail(ChangeUserEmailDto input)
    {
        // The change requests carry only the new value and no user id, so this service does not
        // choose which account is changed.
        return await _requestDispatcher.SendCommand(new ChangeUserEmailRequest(input.Email));
    }

    public async Task<Result<CommandResult>> ChangeMobile(ChangeUserMobileDto input)
    {
        return await _requestDispatcher.SendCommand(new ChangeUserMobileRequest(input.Mobile));
    }

    public async Task<Result<CommandResult>> ChangeName(ChangeUserNameDto input)
    {
        return await _requestDispatcher.SendCommand(new ChangeUserNameRequest(input.Name));
    }

    public async Task<Result<GetUserDto>> GetUserById(string userId)
    {
        return await _requestDispatcher.SendQuery(new GetUserByIdRequest(userId));
    }

    public async Task<Result<SearchOutputDto<GetUserDto>>> SearchUsers(SearchUsersInputDto input)
    {
        // Unlike the operator search, this one has no role name and passes an extra Filter value
        // last. The argument order must match the SearchUsersRequest constructor.
        return await _requestDispatcher.SendQuery(new SearchUsersRequest(input.Term, input.PageNumber, input.RecordsPerPage, input.SortOrder, input.FromDateTime, input.ToDateTime, input.Filter));
    }

    public async Task<Result<long>> GetUsersCount()
    {
        return await _requestDispatcher.SendQuery(new GetUsersCountRequest(new QueryOptions(true, null)));
    }
}
