namespace SeldeLia.DevKit.Authorization.Dtos.Account;

/// <summary>
/// Input for self-registration: display name, e-mail and the password as entered.
/// </summary>
public class RegisterUserDto
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
}
