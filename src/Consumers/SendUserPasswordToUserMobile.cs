/*
 * Sends an OTP code by SMS for OtpCreated notifications whose contact type is Mobile, in the same
 * way as the email handler. The OTP type chooses one of three fixed plain-text bodies, each
 * holding the code followed by the application name on a new line. The body goes to the Contact
 * number through the SMS service, and the log records the recipient without the code.
 */
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Infrastructure.Settings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.Consumers;

internal class SendUserPasswordToUserMobile : INotificationHandler<OtpCreated>
{
    private readonly ISmsService _smsService;
    private readonly ApplicationSettings _applicationSettings;
    private readonly ILogger<SendUserPasswordToUserMobile> _logger;

    public SendUserPasswordToUserMobile(ISmsService smsService, ApplicationSettings applicationSettings, ILogger<SendUserPasswordToUserMobile> logger)
    {
        _smsService = smsService;
        _applicationSettings = applicationSettings;
        _logger = logger;
    }

    public async Task Handle(OtpCreated request, CancellationToken cancellationToken)
    {
        // Email OTPs are left to the email handler, which receives the same notification.
        if (request.ContactType != ContactType.Mobile)
            return;

        // Unlisted OTP types fall through with no message and no log entry.
        switch (request.OtpType)
        {
            case OtpType.TwoFactor:
                await SendTwoFactorSms(request);
                break;
            case OtpType.Confirmation:
                await SendConfirmationSms(request);
                break;
            case OtpType.ResetPassword:
                await SendResetPasswordSms(request);
                break;
        }
    }

    private async Task SendResetPasswordSms(OtpCreated request)
    {
        // Unlike the email path, these bodies are inline strings rather than shared templates, and
        // they are sent without an HTML flag.
        string body = "Your new password is: {PASSWORD}\n{APPLICATION_NAME}"
            .Replace("{PASSWORD}", request.Password)
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name);

        await _smsService.Send(request.Contact, body);

        _logger.LogInformation("Sent password SMS to {UserMobile}", request.Contact);
    }

    private async Task SendConfirmationSms(OtpCreated request)
    {
        string body = "Your confirmation code is: {PASSWORD}\n{APPLICATION_NAME}"
            .Replace("{PASSWORD}", request.Password)
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name);

        await _smsService.Send(request.Contact, body);

        _logger.LogInformation("Sent confirmation SMS to {UserMobile}", request.Contact);
    }

    private async Task SendTwoFactorSms(OtpCreated request)
    {
        // Example: code 482913 and application name Shop give the two lines "Your login code is:
        // 482913" and "Shop".
        string body = "Your login code is: {PASSWORD}\n{APPLICATION_NAME}"
            .Replace("{PASSWORD}", request.Password)
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name);

        await _smsService.Send(request.Contact, body);

        _logger.LogInformation("Sent two-factor SMS to {UserMobile}", request.Contact);
    }
}
