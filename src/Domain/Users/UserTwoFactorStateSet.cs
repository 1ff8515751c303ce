/*
 * Domain event record that pairs a user id with a TwoFactorState value.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserTwoFactorStateSet(string UserId, TwoFactorState TwoFactorState) : IDomainEvent;
