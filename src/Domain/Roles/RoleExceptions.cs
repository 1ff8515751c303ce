/*
 * Builds the domain exceptions that Role throws when its name policy fails. Each one names a
 * message key in CoreResource, one for a required value and one for a value that already exists.
 * Each also fills the message placeholder with the localized role-name label from
 * AuthorizationResource.
 */
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Exceptions;
using SeldeLia.DevKit.Core.Resources;
using SeldeLia.DevKit.Domain.Exceptions;

namespace SeldeLia.DevKit.Authorization.Domain.Roles;

internal static class RoleExceptions
{
    public static DomainException NameIsRequired()
    {
        return new DomainException
        (
            nameof(CoreResource.Required),
            typeof(CoreResource),
            [
                MessagePlaceholder.CreateResource(AuthorizationResource.Role_Name, typeof(AuthorizationResource))
            ]
        );
    }
    
    public static DomainException NameMustBeUnique()
    {
        return new DomainException
        (
            nameof(CoreResource.ALready_Exists),
            typeof(CoreResource),
            [
                MessagePlaceholder.CreateResource(AuthorizationResource.Role_Name, typeof(AuthorizationResource))
            ]
        );
    }
}
