using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using SeldeLia.DevKit.Authorization.UseCases.Roles.CreateRole;
using SeldeLia.DevKit.Authorization.UseCases.Roles.GetRole;
using SeldeLia.DevKit.Authorization.UseCases.Roles.GetRoles;
using SeldeLia.DevKit.Authorization.UseCases.Roles.UpdateRole;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Services.Roles;

/// <summary>
/// Each call becomes a request sent through the dispatcher; the result comes back wrapped in
/// Result.
/// </summary>
internal class RoleService : ApplicationService, IRoleService
{
    public RoleService(IRequestDispatcher requestDispatcher) : base(requestDispatcher)
    {
    }

    public async Task<Result<GetRoleDto>> GetRole(string id)
    {
        return await _requestDispatcher.SendQuery(new GetRoleRequest(id));
    }

    public async Task<Result<IEnumerable<GetRoleDto>>> GetRoles()
    {
        return await _requestDispatcher.SendQuery(new GetRolesRequest());
    }

    public async Task<Result<CommandResult>> CreateRole(CreateRoleDto createRoleDto)
    {
        // Only the name is passed; the new role's id comes back in the CommandResult.
        return await _requestDispatcher.SendCommand(new CreateRoleRequest(createRoleDto.Name));
    }

    public async Task<Result<CommandResult>> UpdateRole(string id, UpdateRoleDto updateRoleDto)
    {
        return await _requestDispatcher.SendCommand(new UpdateRoleRequest(id, updateRoleDto.Name));
    }
}
