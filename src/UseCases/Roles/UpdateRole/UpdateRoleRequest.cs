/*
 * Command that carries a role's id and new name, both set once through the constructor and marked
 * required for data-annotation validation, with messages taken from resource classes.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.UpdateRole;

internal class UpdateRoleRequest(string id, string name) : BaseCommand
{
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
    public string Id { get; } = id;
    /// <summary>
    /// The Display attribute supplies a localized field label, which validation messages for Name
    /// can show in place of the property name.
    /// </summary>
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource)), Display(Name = nameof(AuthorizationResource.Role_Name), ResourceType = typeof(AuthorizationResource))]
    public string Name { get; } = name;
}
