/*
 * Immutable domain event record carrying a user id and email, compared by value.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record OperatorRegistered(string UserId, string Email) : IDomainEvent;
