using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.GetUsersCount;

/// <summary>
/// Query for the number of ordinary users; operators are not counted.
/// </summary>
internal class GetUsersCountRequest : BaseQuery<long>
{
    public GetUsersCountRequest(QueryOptions? options = null) : base(options)
    {
    }
}
