/*
 * Holds the authorization module's settings as plain property classes: the admin account details
 * read by the seeder and a set of feature switches.
 */
namespace SeldeLia.DevKit.Authorization.Infrastructure
{
    public class AuthorizationSettings
    {
        /// <summary>
        /// Only ExternalLogins is created here; AdminUser and Settings stay null until something
        /// assigns them, and the seeder reads AdminUser.Email directly.
        /// </summary>
        public AuthorizationSettings()
        {
            ExternalLogins = new AuthorizationExternalLoginsSettings();
        }
        public AuthorizationAdminUserSettings AdminUser { get; set; }
        public AuthorizationControlSettings Settings { get; set; }
        public AuthorizationExternalLoginsSettings ExternalLogins { get; set; }
    }

    public class AuthorizationAdminUserSettings
    {
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// Sign-in through outside providers; nothing in this module reads it yet.
    /// </summary>
    public class AuthorizationExternalLoginsSettings
    {
    }

    public class AuthorizationControlSettings
    {
        /// <summary>
        /// Each switch is a plain bool, so any switch left unset is false.
        /// </summary>
        public bool EnableTwoFactor { get; set; }
        public bool EnableMobileConfirmation { get; set; }
        public bool EnableEmailConfirmation { get; set; }
        public bool ForceEmailConfirmationOnRegister { get; set; }
        public bool EnableLogin { get; set; }
        public bool EnableExternalLogin { get; set; }
        public bool EnableRegister { get; set; }
        public bool ShowLogo { get; set; }
        public bool ShowAppName { get; set; }
        public bool SendWelcomeEmailOnRegister { get; set; }
    }
}
