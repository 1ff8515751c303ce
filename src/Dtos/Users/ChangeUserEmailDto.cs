namespace SeldeLia.DevKit.Authorization.Dtos.Users;

/// <summary>
/// Body of an e-mail change request; it holds only the new address.
/// </summary>
public class ChangeUserEmailDto
{
    public string Email { get; set; }
}
