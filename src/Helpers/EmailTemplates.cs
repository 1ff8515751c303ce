namespace SeldeLia.DevKit.Authorization.Helpers;

/// <summary>
/// HTML bodies of the module's e-mails. The senders replace the tokens in braces.
/// </summary>
internal static class EmailTemplates
{
    public const string RESET_PASSWORD_TEMPLATE = """
        <html><body>
        <h2>{APPLICATION_NAME}</h2>
        <p>Your password has been reset. Your new password is:</p>
        <p><strong>{PASSWORD}</strong></p>
        <p>Please change it after you log in.</p>
        </body></html>
        """;

    /// <summary>
    /// Reuses the {PASSWORD} token for the confirmation code, so its sender must replace PASSWORD,
    /// not a code token.
    /// </summary>
    public const string EMAIL_CONFIRMATION_TEMPLATE = """
        <html><body>
        <h2>{APPLICATION_NAME}</h2>
        <p>Your e-mail confirmation code is:</p>
        <p><strong>{PASSWORD}</strong></p>
        </body></html>
        """;

    public const string TWOFACTOR_TEMPLATE = """
        <html><body>
        <h2>{APPLICATION_NAME}</h2>
        <p>Your login verification code is:</p>
        <p><strong>{VERIFICATION_CODE}</strong></p>
        </body></html>
        """;

    /// <summary>
    /// Only template with user tokens: {USER_NAME} and {USER_EMAIL} besides {APPLICATION_NAME}.
    /// </summary>
    public const string WELCOME_TEMPLATE = """
        <html><body>
        <h2>Welcome to {APPLICATION_NAME}, {USER_NAME}!</h2>
        <p>Your account has been created for {USER_EMAIL}.</p>
        </body></html>
        """;
}
