namespace SeldeLia.DevKit.Authorization.Dtos.Account;

/// <summary>
/// Login credentials: e-mail and password as entered by the user.
/// </summary>
public class UserLoginDto
{
    public string Email { get; set; }
    public string Password { get; set; }
}
