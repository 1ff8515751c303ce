/*
 * Command naming, by id, the user whose last login time is set to now.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Core.Resources;
using System.ComponentModel.DataAnnotations;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserLastLoginTime
{
    internal class SetUserLastLoginTimeRequest : BaseCommand
    {
        public SetUserLastLoginTimeRequest(string userId)
        {
            UserId = userId;
        }

        /// <summary>
        /// Required, so a null or blank id fails validation with the localized message before any
        /// lookup.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(CoreResource.Required), ErrorMessageResourceType = typeof(CoreResource))]
        public string UserId { get; }
    }
}
