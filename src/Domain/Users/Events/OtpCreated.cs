/*
 * Event for a one-time code issued to a user. It carries the contact, the code type and a salt and
 * hash, and has no field for the code itself. It is both a domain event and a MediatR
 * notification.
 */
using SeldeLia.DevKit.Domain.Events;
using MediatR;

namespace SeldeLia.DevKit.Authorization.Domain.Users.Events;

public class OtpCreated : IDomainEvent, INotification
{
    public OtpCreated(string userId, string otpId, string contact, OtpType type, string salt, string hash)
    {
        OtpId = otpId;
        UserId = userId;
        Contact = contact;
        Type = type;
        Salt = salt;
        Hash = hash;
    }

    public string OtpId { get; }

    public string UserId { get; }

    public string Contact { get; }

    public OtpType Type { get; }

    public string Salt { get; }

    public string Hash { get; }
}
