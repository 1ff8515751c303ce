/*
 * Internal contract that moves operators from one role name to another.
 */
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Operators;

public interface IInternalOperatorService
{
    Task<Result<CommandResult>> UpdateOperatorsRoleName(
        string oldRoleName,
        string newRoleName
    );
}
