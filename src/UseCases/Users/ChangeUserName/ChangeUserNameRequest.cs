using System.ComponentModel.DataAnnotations;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Resources;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserName;

/// <summary>
/// Command to replace the signed-in user's name; the handler always acts on the current user.
/// </summary>
internal class ChangeUserNameRequest : BaseCommand
{
    public ChangeUserNameRequest(string name)
    {
        Name = name;
    }

    [Display(Name = nameof(AuthorizationResource.Name),
        ResourceType = typeof(AuthorizationResource))]
    [Required(ErrorMessageResourceName = nameof(CoreResource.Required),
        ErrorMessageResourceType = typeof(CoreResource))]
    public string Name { get; }
}
