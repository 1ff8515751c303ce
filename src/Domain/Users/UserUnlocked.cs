using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;
/// <summary>
/// An event that signals a user has been unlocked.
/// </summary>
public record UserUnlocked(string UserId) : IDomainEvent;
