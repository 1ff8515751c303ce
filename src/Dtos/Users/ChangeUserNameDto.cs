namespace SeldeLia.DevKit.Authorization.Dtos.Users;

/// <summary>
/// Only the new name; the use case changes the signed-in user.
/// </summary>
public class ChangeUserNameDto
{
    public string Name { get; set; }
}
