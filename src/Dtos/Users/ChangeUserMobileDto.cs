namespace SeldeLia.DevKit.Authorization.Dtos.Users;

/// <summary>
/// Only the new number; the use case changes the signed-in user.
/// </summary>
public class ChangeUserMobileDto
{
    public string Mobile { get; set; }
}
