using SeldeLia.DevKit.Application.Dtos;
using SeldeLia.DevKit.Authorization.Domain.Users;

namespace SeldeLia.DevKit.Authorization.Dtos.Otps;

/// <summary>
/// One-time code entry of a user, with its contact and type.
/// </summary>
public class GetOtpDto : GetEntityDto
{
    public string UserId { get; set; }
    public string Contact { get; set; }
    public OtpType Type { get; set; }
}
