using SeldeLia.DevKit.Application.Commands;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserMobile;

/// <summary>
/// Command to replace the signed-in user's mobile; the handler always acts on the current user.
/// The user checks the number, which may also be left empty.
/// </summary>
internal class ChangeUserMobileRequest : BaseCommand
{
    public ChangeUserMobileRequest(string mobile)
    {
        Mobile = mobile;
    }

    public string Mobile { get; }
}
