/*
 * Input carrying the full list of role entries for a user, labelled with the localized user-roles
 * text.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.Dtos.Users;

public class UpdateUserRolesDto
{
    public UpdateUserRolesDto()
    {
        // Starting with an empty list keeps Roles non-null by default. Required only rejects null
        // here, so an empty list still passes validation.
        Roles = [];
    }

    [Display(Name = nameof(AuthorizationResource.User_Roles), ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public List<string> Roles { get; set; }
}
