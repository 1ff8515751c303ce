/*
 * Command naming a user and the role system names to give that user; UpdateOperatorRolesUseCase
 * checks each name against the existing roles before applying the list.
 */
using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.UpdateOperatorRoles;

internal class UpdateOperatorRolesRequest : BaseCommand
{
    public UpdateOperatorRolesRequest(string userId, List<string> roles)
    {
        UserId = userId;
        Roles = roles;
    }

    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string UserId { get; }

    [Display(Name = nameof(AuthorizationResource.User_Roles),
        ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public List<string> Roles { get; }
}
