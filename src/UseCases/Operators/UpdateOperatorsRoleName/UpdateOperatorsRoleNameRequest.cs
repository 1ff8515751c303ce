/*
 * Command to rename a role on every user holding it; both names are required and are passed
 * unchanged to UpdateOperatorsRoleNameUseCase.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.UpdateOperatorsRoleName;

internal class UpdateOperatorsRoleNameRequest : BaseCommand
{
    public UpdateOperatorsRoleNameRequest(string oldRoleName, string newRoleName)
    {
        OldRoleName = oldRoleName;
        NewRoleName = newRoleName;
    }

    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string OldRoleName { get; }

    /// <summary>
    /// Nothing here requires the new name to differ from the old one or to match an existing role.
    /// </summary>
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string NewRoleName { get; }
}
