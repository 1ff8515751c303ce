/*
 * Domain event record that pairs a user id with a name string.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserNameChanged(string UserId, string Name) : IDomainEvent;
