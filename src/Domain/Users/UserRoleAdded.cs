using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// An event that signals a role has been added to a user.
/// </summary>
public record UserRoleAdded(string UserId, string Role) : IDomainEvent;
