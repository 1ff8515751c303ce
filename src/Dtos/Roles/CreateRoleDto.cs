/*
 * Input for creating a role. Data annotations label Name with the localized role-name text and
 * reject null, empty or whitespace-only values with the core Required message.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.Dtos.Roles;

public class CreateRoleDto
{
    [Display(Name = nameof(AuthorizationResource.Role_Name), ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
    public string Name { get; set; }
}
