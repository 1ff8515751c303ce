/*
 * Domain event record that pairs a user id with a DateTime end time.
 */
using System;
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public record UserSubscriptionEndTimeSet(string UserId, DateTime SubscriptionUtcEndTime) : IDomainEvent;
