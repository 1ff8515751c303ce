using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.CreateRole;

/// <summary>
/// Name must be present; the Required check reports it under the localized Role_Name label.
/// </summary>
internal class CreateRoleRequest(string name) : BaseCommand
{
    /// <summary>
    /// Uniqueness is checked by the role itself.
    /// </summary>
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource)), Display(Name = nameof(AuthorizationResource.Role_Name), ResourceType = typeof(AuthorizationResource))]
    public string Name { get; } = name;
}
