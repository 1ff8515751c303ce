/*
 * Operator management contract: registering operators from the same RegisterUserDto used for user
 * registration, reading one operator by user id, replacing its roles, and searching operators into
 * a SearchOutputDto; each call wraps its outcome in a Result.
 */
using SeldeLia.DevKit.Application.Dtos;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Users;

namespace SeldeLia.DevKit.Authorization.Services.Operators;

public interface IOperatorService
{
    Task<Result<CommandResult>> RegisterOperator(RegisterUserDto input);

    Task<Result<GetOperatorDto>> GetOperator(string userId);

    Task<Result<CommandResult>> UpdateRoles(
        string userId,
        UpdateUserRolesDto input
    );

    Task<Result<SearchOutputDto<GetOperatorDto>>> SearchOperators(
        SearchOperatorsInputDto input
    );
}
