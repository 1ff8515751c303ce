using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// DDD Domain Event that triggers when the last login time of user is set.
/// </summary>
public record UserLastLoginTimeSet(string UserId, DateTime LastLoginUtcTime) : IDomainEvent;
