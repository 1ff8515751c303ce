using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// An event that signals a user's email has been confirmed.
/// </summary>
public record UserEmailConfirmed(string UserId) : IDomainEvent;
