/*
 * Input for changing a user's password: both password fields are required, and their display names
 * and the required-field message are looked up from resource classes.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.Dtos.Users;

public class ChangeUserPasswordDto
{
    /// <summary>
    /// This field has no annotations, so data-annotation validation accepts a missing or empty user
    /// id.
    /// </summary>
    public string UserId { get; set; }

    [Display(Name = nameof(AuthorizationResource.User_OldPassword), ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
    public string OldPassword { get; set; }
    
    [Display(Name = nameof(AuthorizationResource.User_NewPassword), ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
    public string NewPassword { get; set; }
}
