using SeldeLia.DevKit.Application.Commands;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ConfirmUserMobile;

/// <summary>
/// Command to mark the mobile number as confirmed on the user that holds it.
/// </summary>
internal class ConfirmUserMobileRequest : BaseCommand
{
    public ConfirmUserMobileRequest(string mobile)
    {
        Mobile = mobile;
    }

    public string Mobile { get; }
}
