using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;
/// <summary>
/// An event that signals a user has been banned.
/// </summary>
public record UserBanned(string UserId) : IDomainEvent;
