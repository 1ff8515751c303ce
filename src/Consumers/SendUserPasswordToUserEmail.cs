/*
 * Sends an OTP code by email when an OtpCreated notification is published through MediatR. Handle
 * first drops any notification whose contact type is not Email, which leaves those to the SMS
 * handler, and then picks a template by OTP type. Each sender fills in the application name from
 * settings and the code from the event's Password, and sends the result to the Contact address. It
 * then logs the recipient but not the code. OTP types outside the three handled cases send
 * nothing.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Helpers;
using SeldeLia.DevKit.Infrastructure.Settings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.Consumers;

internal class SendUserPasswordToUserEmail : INotificationHandler<OtpCreated>
{
    private readonly IEmailService _emailService;
    private readonly ApplicationSettings _applicationSettings;
    private readonly ILogger<SendUserPasswordToUserEmail> _logger;

    public SendUserPasswordToUserEmail(IEmailService emailService, ApplicationSettings applicationSettings, ILogger<SendUserPasswordToUserEmail> logger)
    {
        _emailService = emailService;
        _applicationSettings = applicationSettings;
        _logger = logger;
    }

    public async Task Handle(OtpCreated request, CancellationToken cancellationToken)
    {
        // Both OTP handlers receive every OtpCreated, so this check stops a mobile OTP from also
        // producing an email.
        if (request.ContactType != ContactType.Email)
            return;

        switch (request.OtpType)
        {
            case OtpType.TwoFactor:
                await SendTwoFactorEmail(request);
                break;
            case OtpType.Confirmation:
                await SendConfirmationEmail(request);
                break;
            case OtpType.ResetPassword:
                await SendResetPasswordEmail(request);
                break;
        }
    }

    private async Task SendResetPasswordEmail(OtpCreated request)
    {
        // Replace swaps every occurrence of a placeholder, and a placeholder missing from the
        // template leaves the template unchanged.
        string bodyTemplate = EmailTemplates.RESET_PASSWORD_TEMPLATE
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name)
            .Replace("{PASSWORD}", request.Password);

        // The last argument marks the body as HTML.
        await _emailService.Send(request.Contact, "Password Reset Code", bodyTemplate, true);

        _logger.LogInformation("Sent password email to {UserEmail}", request.Contact);
    }

    private async Task SendConfirmationEmail(OtpCreated request)
    {
        string bodyTemplate = EmailTemplates.EMAIL_CONFIRMATION_TEMPLATE
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name)
            .Replace("{PASSWORD}", request.Password);

        await _emailService.Send(request.Contact, "Email Confirmation Code", bodyTemplate, true);

        _logger.LogInformation("Sent confirmation email to {UserEmail}", request.Contact);
    }

    private async Task SendTwoFactorEmail(OtpCreated request)
    {
        // The two-factor template takes the code under {VERIFICATION_CODE} rather than {PASSWORD},
        // so a {PASSWORD} placeholder in that template would stay as written.
        string bodyTemplate = EmailTemplates.TWOFACTOR_TEMPLATE
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name)
            .Replace("{VERIFICATION_CODE}", request.Password);

        await _emailService.Send(request.Contact, "Two-Factor Login Code", bodyTemplate, true);

        _logger.LogInformation("Sent two-factor email to {UserEmail}", request.Contact);
    }
}
