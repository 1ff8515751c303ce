/*
 * Domain event and MediatR notification for a newly registered user, carrying the user's id,
 * email, and a salt and hash.
 */
using SeldeLia.DevKit.Domain.Events;
using MediatR;

namespace SeldeLia.DevKit.Authorization.Domain.Users.Events;

public class UserRegistered : IDomainEvent, INotification
{
    public UserRegistered(string id, string email, string salt, string hash)
    {
        Id = id;
        Email = email;
        Salt = salt;
        Hash = hash;
    }

    public string Id { get; }

    public string Email { get; }

    public string Salt { get; }

    public string Hash { get; }
}
