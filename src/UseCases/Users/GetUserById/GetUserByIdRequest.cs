using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.GetUserById;

/// <summary>
/// Query for one user of any type by id.
/// </summary>
internal class GetUserByIdRequest : BaseQuery<GetUserDto>
{
    public GetUserByIdRequest(string userId, QueryOptions? options = null) : base(options)
    {
        UserId = userId;
    }

    public string UserId { get; }
}
