using System.Collections.Generic;
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

/// <summary>
/// An event that signals a user's roles have been updated.
/// </summary>
public record UserRolesUpdated(string UserId, IEnumerable<string> Role) : IDomainEvent;
