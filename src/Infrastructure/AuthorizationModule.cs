using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Services.Account;
using SeldeLia.DevKit.Authorization.Services.Operators;
using SeldeLia.DevKit.Authorization.Services.Otps;
using SeldeLia.DevKit.Authorization.Services.Roles;
using SeldeLia.DevKit.Authorization.Services.Users;
using SeldeLia.DevKit.Contracts.Services;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SeldeLia.DevKit.Authorization.Infrastructure;

/// <summary>
/// The module's start: the host registers it with its services, then starts it once they are
/// built.
/// </summary>
public static class AuthorizationModule
{
    public static IServiceCollection AddAuthorizationModule(this IServiceCollection services,
        IConfiguration configuration)
    {
        // Bound once at registration; later changes to the section are not seen.
        services.AddSingleton(configuration.GetSection("Authorization").Get<AuthorizationSettings>());
        // The context is a singleton, shared by all the scoped repositories below.
        services.AddSingleton<AuthorizationDbContext>();
        services.AddScoped<IUserRepository, UserRepository>();
        services.AddScoped<IRoleRepository, RoleRepository>();
        services.AddSingleton<IPasswordService, PasswordService>();

        services.AddScoped<IAccountService, AccountService>();
        services.AddScoped<IUserService, UserService>();
        services.AddScoped<IOtpService, OtpService>();
        // One scoped OperatorService instance serves both interfaces, so within a scope they share
        // state.
        services.AddScoped<OperatorService>();
        services.AddScoped<IOperatorService>(sp => sp.GetRequiredService<OperatorService>());
        services.AddScoped<IInternalOperatorService>(sp => sp.GetRequiredService<OperatorService>());
        services.AddScoped<IRoleService, RoleService>();
        services.AddScoped<IUserAccessorService, UserAccessorService>();

        // Handlers and mapping profiles are found by scanning this assembly, so new use cases need
        // no registration here.
        services.AddMediatR(cfg => cfg.RegisterServicesFromAssembly(typeof(AuthorizationModule).Assembly));
        services.AddAutoMapper(typeof(AuthorizationModule).Assembly);
        services.AddLocalization();

        return services;
    }

    /// <summary>
    /// Seeds the admin operator from the settings the first time the module starts.
    /// </summary>
    public static IServiceProvider StartAuthorizationModule(this IServiceProvider serviceProvider)
    {
        serviceProvider.SeedAuthorizationData();
        return serviceProvider;
    }
}
