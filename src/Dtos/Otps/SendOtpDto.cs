namespace SeldeLia.DevKit.Authorization.Dtos.Otps;

public class SendOtpDto
{
    public string UserId { get; set; }

    /// <summary>
    /// The user's own e-mail or mobile; the code goes out through the matching channel.
    /// </summary>
    public string Contact { get; set; }
}
