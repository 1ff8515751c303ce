using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// An event that signals a user's role name has been updated.
/// </summary>
public record UserRoleNameUpdated(string UserId, string OldRoleName, string NewRoleName) : IDomainEvent;
