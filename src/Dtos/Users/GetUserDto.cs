using SeldeLia.DevKit.Application.Dtos;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;

namespace SeldeLia.DevKit.Authorization.Dtos.Users;

public class GetUserDto : GetEntityDto
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string Mobile { get; set; }
    /// <summary>
    /// Type separates ordinary users from operators, and the searches filter on it.
    /// </summary>
    public UserType Type { get; set; }
    public GetAccountDto Account { get; set; }
}
