/*
 * Domain event record that pairs a user id with an email string.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserEmailChanged(string UserId, string Email) : IDomainEvent;
