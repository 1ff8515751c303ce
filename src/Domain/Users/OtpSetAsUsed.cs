using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// DDD Domain Event that triggers when an OTP is set as used.
/// </summary>
public record OtpSetAsUsed(string OtpId) : IDomainEvent;
