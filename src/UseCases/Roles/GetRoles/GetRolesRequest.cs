using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.GetRoles;

/// <summary>
/// Takes no criteria; every role is returned.
/// </summary>
internal class GetRolesRequest : BaseQuery<IEnumerable<GetRoleDto>>
{
    public GetRolesRequest(QueryOptions? options = null) : base(options)
    {
    }
}
