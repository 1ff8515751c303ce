namespace SeldeLia.DevKit.Authorization.Dtos.Otps;

public class VerifyOtpDto
{
    /// <summary>
    /// The code the user received.
    /// </summary>
    public string Password { get; set; }
}
