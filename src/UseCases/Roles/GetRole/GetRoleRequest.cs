using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.GetRole;

/// <summary>
/// Query for one role by id; options pass through to the base query.
/// </summary>
internal class GetRoleRequest : BaseQuery<GetRoleDto>
{
    public GetRoleRequest(string id, QueryOptions? options = null) : base(options)
    {
        Id = id;
    }

    public string Id { get; }
}
