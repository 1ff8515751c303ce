using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.GetUserByEmail;

/// <summary>
/// Query for one user by the exact e-mail address.
/// </summary>
internal class GetUserByEmailRequest : BaseQuery<GetUserDto>
{
    public GetUserByEmailRequest(string email, QueryOptions? options = null) : base(options)
    {
        Email = email;
    }

    public string Email { get; }
}
