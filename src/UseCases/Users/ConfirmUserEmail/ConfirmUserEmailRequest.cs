using SeldeLia.DevKit.Application.Commands;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ConfirmUserEmail;

/// <summary>
/// Command to mark the e-mail address as confirmed on the user that holds it.
/// </summary>
internal class ConfirmUserEmailRequest : BaseCommand
{
    public ConfirmUserEmailRequest(string email)
    {
        Email = email;
    }

    public string Email { get; }
}
