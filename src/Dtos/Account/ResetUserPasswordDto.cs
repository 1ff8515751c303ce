namespace SeldeLia.DevKit.Authorization.Dtos.Account;

public class ResetUserPasswordDto
{
    /// <summary>
    /// The user's e-mail or mobile; the new password is sent to it.
    /// </summary>
    public string Contact { get; set; }
}
