/*
 * Domain event record holding a user id, email and name as its own event type.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserRegisteredWithoutPassword(string UserId, string Email, string Name) : IDomainEvent;
