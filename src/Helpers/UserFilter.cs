/*
 * Criteria for filtering users by ban, two-factor, email or mobile confirmation flags; each
 * member's display label comes from AuthorizationResource through its Display attribute.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Authorization.Resources;

namespace SeldeLia.DevKit.Authorization.Helpers;

public enum UserFilter
{
    /// <summary>
    /// Name holds a property name of the resource class, so the shown label is the localized
    /// resource text, not the literal word.
    /// </summary>
    [Display(
        Name = nameof(AuthorizationResource.Banned),
        ResourceType = typeof(AuthorizationResource)
    )]
    Banned = 0,

    [Display(
        Name = nameof(AuthorizationResource.EnabledTwoFactor),
        ResourceType = typeof(AuthorizationResource)
    )]
    EnabledTwoFactor = 1,

    [Display(
        Name = nameof(AuthorizationResource.ConfirmedEmail),
        ResourceType = typeof(AuthorizationResource)
    )]
    ConfirmedEmail = 2,

    [Display(
        Name = nameof(AuthorizationResource.ConfirmedMobile),
        ResourceType = typeof(AuthorizationResource)
    )]
    ConfirmedMobile = 3
}
