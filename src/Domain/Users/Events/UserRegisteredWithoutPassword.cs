/*
 * Registration event carrying only id and email, so unlike UserRegistered it holds no salt or
 * hash.
 */
using SeldeLia.DevKit.Domain.Events;
using MediatR;

namespace SeldeLia.DevKit.Authorization.Domain.Users.Events;

public class UserRegisteredWithoutPassword : IDomainEvent, INotification
{
    public UserRegisteredWithoutPassword(string id, string email)
    {
        Id = id;
        Email = email;
    }

    public string Id { get; }

    public string Email { get; }
}
