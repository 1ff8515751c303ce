/*
 * Emails a welcome message to a newly registered user when a UserRegistered notification is
 * published, if the authorization settings enable it. The subject and HTML body are built by
 * placeholder substitution from the application name and the user's name and email. The message is
 * then sent to the registration email and logged.
 */
using System.Net;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Helpers;
using SeldeLia.DevKit.Authorization.Infrastructure;
using SeldeLia.DevKit.Infrastructure.Settings;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.Consumers;

internal class SendWelcomeEmailOnRegister : INotificationHandler<UserRegistered>
{
    private readonly IEmailService _emailService;
    private readonly ApplicationSettings _applicationSettings;
    private readonly AuthorizationSettings _authorizationSettings;
    private readonly ILogger<SendWelcomeEmailOnRegister> _logger;

    public SendWelcomeEmailOnRegister(IEmailService emailService, ApplicationSettings applicationSettings, AuthorizationSettings authorizationSettings, ILogger<SendWelcomeEmailOnRegister> logger)
    {
        _emailService = emailService;
        _applicationSettings = applicationSettings;
        _authorizationSettings = authorizationSettings;
        _logger = logger;
    }

    public async Task Handle(UserRegistered request, CancellationToken cancellationToken)
    {
        // When the setting is off, the handler returns before building or sending anything, and
        // nothing is logged.
        if (!_authorizationSettings.Settings.SendWelcomeEmailOnRegister)
            return;

        // Example: an application named Shop gives the subject Welcome to Shop.
        string mailSubject = "Welcome to {APPLICATION_NAME}"
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name);

        // The name is HTML-encoded before it goes in, so a name like Ann <b> appears as Ann
        // &lt;b&gt; and renders as text.
        string mailBody = EmailTemplates.WELCOME_TEMPLATE
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name)
            .Replace("{USER_NAME}", WebUtility.HtmlEncode(request.Name))
            .Replace("{APPLICATION_NAME}", _applicationSettings.Default.Name)
            .Replace("{USER_EMAIL}", request.Email);

        // The last argument marks the body as HTML, so the user's name goes in encoded; the subject
        // carries the substituted application name.
        await _emailService.Send(request.Email, mailSubject, mailBody, true);

        _logger.LogInformation("Sent welcome email to {UserEmail}", request.Email);
    }
}
