/*
 * Carries a newly created OTP from the domain to its notification handlers. It holds who the code
 * belongs to, where to send it, the channel, the purpose, and the code itself.
 */
using SeldeLia.DevKit.Core.Attributes;
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// DDD Domain Event that triggers when an OTP is created.
/// </summary>
public record OtpCreated : IDomainEvent
{
    public OtpCreated(string userId, string otpId, string contact, ContactType contactType, OtpType otpType, string password)
    {
        UserId = userId;
        OtpId = otpId;
        Contact = contact;
        ContactType = contactType;
        OtpType = otpType;
        Password = password;
    }

    public string UserId { get; }
    public string OtpId { get; }
    public string Contact { get; }
    public ContactType ContactType { get; }
    public OtpType OtpType { get; }

    /// <summary>
    /// The email and SMS handlers insert this value as the code in their messages.
    /// </summary>
    [DoNotLog]
    public string Password { get; }
}
