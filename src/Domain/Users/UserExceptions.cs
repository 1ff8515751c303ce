/*
 * Holds factory methods that build localizable DomainExceptions for user, login and OTP rules.
 * Each call returns a new exception naming a message key and the resource type holding it, plus
 * optional placeholder values for that message. Generic keys from CoreResource, such as Required,
 * Invalid and ALready_Exists, are made specific by a field-name placeholder taken from
 * AuthorizationResource. The OTP and account-state errors use their own AuthorizationResource
 * keys, most of them without placeholders.
 */
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Exceptions;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Domain.Exceptions;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

internal static class UserExceptions
{
    //register , update
    public static DomainException EmailIsRequired()
        => new(nameof(CoreResource.Required),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.User_Email, typeof(AuthorizationResource))]);

    /// <summary>
    /// The key is passed with nameof, which gives the member's name such as Required, whereas the
    /// placeholder passes the resource member's value.
    /// </summary>
    public static DomainException NameIsRequired()
        => new(nameof(CoreResource.Required),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.Name, typeof(AuthorizationResource))]);

    public static DomainException EmailIsNotValid()
        => new(nameof(CoreResource.Invalid),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.User_Email, typeof(AuthorizationResource))]);

    public static DomainException MobileIsNotValid()
        => new(nameof(CoreResource.Invalid),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.User_Mobile, typeof(AuthorizationResource))]);

    /// <summary>
    /// EmailMustBeUnique and MobileMustBeUnique share the ALready_Exists key and differ only in the
    /// field placeholder.
    /// </summary>
    public static DomainException EmailMustBeUnique()
        => new(nameof(CoreResource.ALready_Exists),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.User_Email, typeof(AuthorizationResource))]);

    public static DomainException MobileMustBeUnique()
        => new(nameof(CoreResource.ALready_Exists),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.User_Mobile, typeof(AuthorizationResource))]);

    //login
    public static DomainException PasswordIsRequired()
        => new(nameof(CoreResource.Required),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.User_Password, typeof(AuthorizationResource))]);

    /// <summary>
    /// Passing null instead of an array means this message has no placeholders to fill.
    /// </summary>
    public static DomainException InvalidPassword()
        => new(nameof(AuthorizationResource.User_Password_Is_Wrong),
            typeof(AuthorizationResource),
            null);

    //Otp
    public static DomainException OtpContactIsRequired()
        => new(nameof(CoreResource.Required),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.Otp_Contact, typeof(AuthorizationResource))]);

    /// <summary>
    /// The given contact goes in as plain text, so it is shown as given rather than looked up as a
    /// resource.
    /// </summary>
    public static DomainException OtpContactIsWrong(string contact)
        => new(nameof(AuthorizationResource.Otp_Contact_Is_Wrong),
            typeof(AuthorizationResource),
            [MessagePlaceholder.CreatePlainText(contact)]);

    public static DomainException OtpPasswordIsRequired()
        => new(nameof(CoreResource.Required),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(AuthorizationResource.Otp_Password, typeof(AuthorizationResource))]);

    /// <summary>
    /// InvalidOtp, OtpHasBeenUsed and OtpHasExpired use separate keys, so callers can report why a
    /// code was rejected.
    /// </summary>
    public static DomainException InvalidOtp()
        => new(nameof(AuthorizationResource.Otp_Is_Invalid),
            typeof(AuthorizationResource),
            null);

    public static DomainException OtpHasBeenUsed()
        => new(nameof(AuthorizationResource.Otp_Has_Been_Used),
            typeof(AuthorizationResource),
            null);

    public static DomainException OtpHasExpired()
        => new(nameof(AuthorizationResource.Otp_Has_Expired),
            typeof(AuthorizationResource),
            null);

    /// <summary>
    /// At most one active code, of any OTP type, is allowed for a user; this error is raised when
    /// that limit would be exceeded.
    /// </summary>
    public static DomainException UserCanNotHaveMoreThanOneActiveOtp()
        => new(nameof(AuthorizationResource.User_Already_Has_An_Active_Otp),
            typeof(AuthorizationResource),
            null);

    /// <summary>
    /// Uses the Active_Otp_Not_Found key with no placeholders.
    /// </summary>
    public static DomainException ActiveOtpNotFound()
        => new(nameof(AuthorizationResource.Active_Otp_Not_Found),
            typeof(AuthorizationResource),
            null);

    /// <summary>
    /// The lockout and ban errors carry no placeholders.
    /// </summary>
    public static DomainException UserIsLockedOut()
        => new(nameof(AuthorizationResource.User_Is_Locked_Out), typeof(AuthorizationResource), null);

    public static DomainException UserIsBanned()
        => new(nameof(AuthorizationResource.User_Is_Banned), typeof(AuthorizationResource), null);

    /// <summary>
    /// The minimum length is turned into text with ToString, so for 8 the message placeholder
    /// receives "8".
    /// </summary>
    public static DomainException PasswordLengthIsLessThanRequired(int minLength)
        => new(nameof(AuthorizationResource.Password_Length_Is_Less_Than_Required), typeof(AuthorizationResource),
            [MessagePlaceholder.CreatePlainText(minLength.ToString())]);
}
