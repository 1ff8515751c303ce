/*
 * Read model for a role. It adds the role's name and a count of its users to the base entity DTO,
 * and labels both from the authorization resources.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Dtos;
using SeldeLia.DevKit.Authorization.Resources;

namespace SeldeLia.DevKit.Authorization.Dtos.Roles;

public class GetRoleDto : GetEntityDto
{
    [Display(Name = nameof(AuthorizationResource.Role_Name), ResourceType = typeof(AuthorizationResource))]
    public string Name { get; set; }

    /// <summary>
    /// Holds the count as a long; the DTO does not compute it, so whoever builds the DTO must fill
    /// it in.
    /// </summary>
    [Display(Name = nameof(AuthorizationResource.Role_Users_Count), ResourceType = typeof(AuthorizationResource))]
    public long UsersCount { get; set; }
}
