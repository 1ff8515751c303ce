using SeldeLia.DevKit.Authorization.Domain.Users;

namespace SeldeLia.DevKit.Authorization.Dtos.Account;

/// <summary>
/// Account flags of a user, carried inside GetUserDto; LastLoginTime is nullable.
/// </summary>
public class GetAccountDto
{
    public bool MobileConfirmed { get; set; }
    public bool EmailConfirmed { get; set; }
    public bool TwoFactorEnabled { get; set; }
    public TwoFactorState TwoFactorState { get; set; }
    public bool IsBanned { get; set; }
    public bool IsLockedOut { get; set; }
    public DateTime? LastLoginTime { get; set; }
}
