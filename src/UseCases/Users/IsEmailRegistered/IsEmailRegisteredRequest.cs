using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.IsEmailRegistered;

/// <summary>
/// Query that answers whether any user holds the e-mail address.
/// </summary>
internal class IsEmailRegisteredRequest : BaseQuery<bool>
{
    public IsEmailRegisteredRequest(string email, QueryOptions? options = null) : base(options)
    {
        Email = email;
    }

    public string Email { get; }
}
