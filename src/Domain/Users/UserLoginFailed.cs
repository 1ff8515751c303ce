using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users;
/// <summary>
/// An event that signals a user's login has failed.
/// </summary>
public record UserLoginFailed(string UserId) : IDomainEvent;
