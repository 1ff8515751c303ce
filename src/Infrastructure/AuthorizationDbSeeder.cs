/*
 * Creates a default admin user at startup when none exists yet. SeedAuthorizationData opens a
 * service scope, resolves configuration, the database context and the settings from it, and passes
 * them to SeedAdminUser. SeedAdminUser then resolves the user repository and password service from
 * that same scope. If a user with the configured admin email already exists, the run does nothing,
 * so repeated startups add no second admin.
 */
using SeldeLia.DevKit.Authorization.Domain.Users;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;

namespace SeldeLia.DevKit.Authorization.Infrastructure
{
    internal static class AuthorizationDbSeeder
    {
        public static void SeedAuthorizationData(this IServiceProvider serviceProvider)
        {
            using var serviceScope = serviceProvider.CreateScope();

            var configuration = serviceScope.ServiceProvider.GetService<IConfiguration>();
            var dbContext = serviceScope.ServiceProvider.GetService<AuthorizationDbContext>();
            var authorizationSettings = serviceScope.ServiceProvider.GetService<AuthorizationSettings>();

            serviceScope.SeedAdminUser(dbContext, authorizationSettings, configuration);
        }

        private static void SeedAdminUser(
            this IServiceScope serviceScope, 
            AuthorizationDbContext dbContext, 
            AuthorizationSettings authorizationSettings,
            IConfiguration configuration)
        {
            // Lookup is by email alone, so an existing user with that email counts as the admin
            // even if it lacks the admin role.
            var isAdminUserExists = dbContext.Users.Find(u => u.Email == authorizationSettings.AdminUser.Email).Any();

            if (isAdminUserExists)
            {
                return;
            }

            var userRepository = serviceScope.ServiceProvider.GetService<IUserRepository>();
            var passwordService = serviceScope.ServiceProvider.GetService<IPasswordService>();

            var adminUserEmail = authorizationSettings.AdminUser.Email;

            // The admin email is passed twice, as the first and the last argument.
            var adminUser = User.RegisterOperator(userRepository, passwordService,
                adminUserEmail, authorizationSettings.AdminUser.Password, adminUserEmail);

            adminUser.ChangeMobile(userRepository, authorizationSettings.AdminUser.Mobile);
            adminUser.ConfirmEmail();
            adminUser.ConfirmMobile();

            // If the configuration key is missing, the role name falls back to admin.
            var adminRole = configuration["Administration:AdminRole"] 
                ?? "admin";
            adminUser.AddRole(adminRole);

            userRepository.Add(adminUser);
        }
    }
}
