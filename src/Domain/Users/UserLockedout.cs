using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;
/// <summary>
/// An event that signals a user has been lockedout.
/// </summary>
public record UserLockedout(string UserId) : IDomainEvent;
