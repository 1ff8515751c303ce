/*
 * Domain event record holding a user id, email and name, with value equality.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserRegistered(string UserId, string Email, string Name) : IDomainEvent;
