/*
 * Domain event record that pairs a user id with a mobile string.
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserMobileChanged(string UserId, string Mobile) : IDomainEvent;
