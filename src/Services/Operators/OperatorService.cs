/*
 * Exposes operator account operations by turning each call's arguments into a command or query
 * request and handing it to the request dispatcher inherited from ApplicationService, returning
 * the dispatcher's Result unchanged. The class holds no state of its own beyond that dispatcher,
 * so calls can come in any order, and the one class serves both the internal and the public
 * operator service contracts.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUser;
using SeldeLia.DevKit.Authorization.UseCases.Operators.GetOperator;
using SeldeLia.DevKit.Authorization.UseCases.Operators.SearchOperators;
using SeldeLia.DevKit.Authorization.UseCases.Operators.UpdateOperatorRoles;
using SeldeLia.DevKit.Authorization.UseCases.Operators.UpdateOperatorsRoleName;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Operators;

internal class OperatorService : ApplicationService, IInternalOperatorService, IOperatorService
{
    public OperatorService(IRequestDispatcher requestDispatcher) : base(requestDispatcher)
    {
    }

    /// <summary>
    /// Registration goes through the same RegisterUserRequest as ordinary users; only the fixed
    /// UserType.Operator marks the new account as an operator.
    /// </summary>
    public async Task<Result<CommandResult>> RegisterOperator(RegisterUserDto input)
    {
        return await _requestDispatcher.SendCommand(new RegisterUserRequest(input.Email, input.Password, UserType.Operator, input.Name));
    }

    public async Task<Result<GetOperatorDto>> GetOperator(string userId)
    {
        return await _requestDispatcher.SendQuery(new GetOperatorRequest(userId));
    }

    public async Task<Result<CommandResult>> UpdateRoles(string userId, UpdateUserRolesDto input)
    {
        return await _requestDispatcher.SendCommand(new UpdateOperatorRolesRequest(userId, input.Roles));
    }

    public async Task<Result<SearchOutputDto<GetOperatorDto>>> SearchOperators(SearchOperatorsInputDto input)
    {
        // Fields are passed by position, so their order must match the SearchOperatorsRequest
        // constructor: role name, term, page number, records per page, sort order, then the from
        // and to date range.
        return await _requestDispatcher.SendQuery(new SearchOperatorsRequest(input.RoleName, input.Term, input.PageNumber, input.RecordsPerPage, input.SortOrder, input.FromDateTime, input.ToDateTime));
    }

    public async Task<Result<CommandResult>> UpdateOperatorsRoleName(string oldRoleName, string newRoleName)
    {
        return await _requestDispatcher.SendCommand(new UpdateOperatorsRoleNameRequest(oldRoleName, newRoleName));
    }
}
