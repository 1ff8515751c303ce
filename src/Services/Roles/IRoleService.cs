/*
 * Application-level role operations, each wrapped in a Result. The two reads return GetRoleDto
 * values, and create and update take the input DTOs and return a CommandResult.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Roles;

public interface IRoleService
{
    Task<Result<GetRoleDto>> GetRole(string id);

    Task<Result<IEnumerable<GetRoleDto>>> GetRoles();

    Task<Result<CommandResult>> CreateRole(CreateRoleDto createRoleDto);

    Task<Result<CommandResult>> UpdateRole(string id, UpdateRoleDto updateRoleDto);
}
