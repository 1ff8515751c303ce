using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Exceptions;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Domain.Exceptions;

namespace SeldeLia.DevKit.Authorization.Exceptions;

/// <summary>
/// Errors of the use cases: what they looked for and did not find, and what they refuse.
/// </summary>
internal static class AuthorizationExceptions
{
    public static DomainException UserNotFound(string id) => NotFound(AuthorizationResource.User, id);

    public static DomainException OperatorNotFound(string id) => NotFound(AuthorizationResource.Operator, id);

    public static DomainException OtpNotFound(string id) => NotFound(AuthorizationResource.Otp, id);

    public static DomainException RoleNotFound(string idOrName) => NotFound(AuthorizationResource.Role, idOrName);

    /// <summary>
    /// Carries no placeholders, so the message is the resource text as is.
    /// </summary>
    public static DomainException SelfBanIsNotAllowed()
        => new(nameof(AuthorizationResource.Self_Ban_Is_Not_Allowed), typeof(AuthorizationResource), null);

    /// <summary>
    /// Uses the core Not_Found text with two placeholders: the localized entity name, then the raw
    /// id or key that was looked up.
    /// </summary>
    private static DomainException NotFound(string what, string id)
        => new(nameof(CoreResource.Not_Found),
            typeof(CoreResource),
            [MessagePlaceholder.CreateResource(what, typeof(AuthorizationResource)), MessagePlaceholder.CreatePlainText(id)]);
}
