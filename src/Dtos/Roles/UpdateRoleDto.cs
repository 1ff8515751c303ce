/*
 * Input for renaming a role. It uses the same display label and Required rule as the create input,
 * so a blank name is rejected before Role's own check runs.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.Dtos.Roles;

public class UpdateRoleDto
{
    [Display(Name = nameof(AuthorizationResource.Role_Name), ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
    public string Name { get; set; }
}
