using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Authorization.Dtos.Users;

namespace SeldeLia.DevKit.Authorization.Dtos.Account;

public class GetAuthenticationDto
{
    public GetUserDto User { get; set; }

    /// <summary>
    /// The code sent when the login needs a confirmation first; null otherwise.
    /// </summary>
    public GetOtpDto Otp { get; set; }

    public LoginStatus LoginStatus { get; set; }
}
