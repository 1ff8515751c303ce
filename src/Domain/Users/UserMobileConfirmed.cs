using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;
/// <summary>
/// An event that signals a user's mobile has been confirmed.
/// </summary>
public record UserMobileConfirmed(string UserId) : IDomainEvent;
