/*
 * Selects the channel for an OTP: Email or Mobile, checked by the sending handlers.
 */
namespace SeldeLia.DevKit.Authorization.Domain.Users;

public enum ContactType
{
    Email,
    Mobile
}
