/*
 * Domain event for a user password reset, carrying the user id, salt and hash; the base receives
 * that same id along with "User".
 */
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Authorization.Domain.Users.Events
{
    public class UserPasswordReset : DomainEvent
    {
        public UserPasswordReset(string id, string salt, string hash) : base(id, "User")
        {
            Id = id;
            Salt = salt;
            Hash = hash;
        }

        public string Id { get; }
        public string Salt { get; }
        public string Hash { get; }
    }
}
