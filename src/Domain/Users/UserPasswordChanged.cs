using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// An event that signals a users password has been changed.
/// </summary>
public record UserPasswordChanged(string UserId) : IDomainEvent;
