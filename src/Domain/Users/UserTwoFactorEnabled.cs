/*
 * Domain event record carrying only a user id, so equality compares just that id.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserTwoFactorEnabled(string UserId) : IDomainEvent;
