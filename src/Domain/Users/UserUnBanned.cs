using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;
/// <summary>
/// An event that signals a user has been unbanned.
/// </summary>
public record UserUnBanned(string UserId) : IDomainEvent;
