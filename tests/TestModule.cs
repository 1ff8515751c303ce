/*
 * Builds the authorization module for tests the way a host would: configuration, service
 * registration, startup and one service scope, on a database named uniquely per instance. Outbox
 * replaces the e-mail and SMS services and handles UserRegistered events, so tests can read what
 * the module sent. Tests resolve services with Get, act as a user with SignIn, and use
 * RegisterUser and Login as shortcuts. Disposing the module releases the scope and then the
 * provider.
 */
using System.Text.RegularExpressions;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Infrastructure;
using SeldeLia.DevKit.Authorization.Services.Account;
using SeldeLia.DevKit.Contracts.IntegrationEvents;
using SeldeLia.DevKit.StandIns;

namespace SeldeLia.DevKit.Authorization.Tests;

/// <summary>
/// The module joined as the example host joins it, on a database of its own in the Mongo
/// stand-in (MongoDb:ConnectionString), with the e-mails, SMS and UserRegistered events kept.
/// </summary>
public sealed class TestModule : IDisposable
{
    public const string AdminEmail = "admin@example.com";
    public const string AdminPassword = "Admin#2026";

    private readonly ServiceProvider _provider;
    private readonly IServiceScope _scope;

    /// <summary>
    /// Later configuration sources win: the fixed values come first, environment variables can
    /// override them, and the settings passed in override both. The Guid in the database name gives
    /// each module its own empty database.
    /// </summary>
    public TestModule(params (string Key, string Value)[] settings)
    {
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["MongoDb:ConnectionString"] = "mongodb://127.0.0.1:27118",
                ["MongoDb:DatabaseName"] = "test-" + Guid.NewGuid().ToString("N"),
                ["Application:Default:Name"] = "Security Test",
                ["Authorization:AdminUser:Email"] = AdminEmail,
                ["Authorization:AdminUser:Mobile"] = "+15550000001",
                ["Authorization:AdminUser:Password"] = AdminPassword,
                ["Authorization:Settings:EnableTwoFactor"] = "true",
                ["Authorization:Settings:EnableRegister"] = "true",
                ["Administration:AdminRole"] = "admin",
                ["Administration:Roles:0:SystemName"] = "admin",
                ["Administration:Roles:0:Permissions:0"] = "users.read",
                ["Administration:Roles:0:Permissions:1"] = "roles.manage",
                ["Administration:Roles:1:SystemName"] = "support",
                ["Administration:Roles:1:Permissions:0"] = "users.read",
                ["Administration:Roles:2:SystemName"] = "editor",
                ["Administration:Roles:2:Permissions:0"] = "content.write",
            })
            .AddEnvironmentVariables()
            .AddInMemoryCollection(settings.Select(s => KeyValuePair.Create(s.Key, (string?)s.Value)))
            .Build();

        // Outbox is created by its property initializer before this constructor body runs, so the
        // same instance is registered for all three interfaces.
        _provider = new ServiceCollection()
            .AddDevKitStandIns(configuration)
            .AddAuthorizationModule(configuration)
            .AddSingleton<IEmailService>(Outbox)
            .AddSingleton<ISmsService>(Outbox)
            .AddSingleton<INotificationHandler<UserRegistered>>(Outbox)
            .BuildServiceProvider();
        // Starting right after building seeds the admin before any test code runs; Start can run
        // this again.
        _provider.StartAuthorizationModule();
        // Every Get resolves from this one scope, so a scoped service is one instance for the
        // module's lifetime. SignIn relies on the CurrentUser it sets being the one that later
        // services see.
        _scope = _provider.CreateScope();
    }

    public Outbox Outbox { get; } = new();

    public T Get<T>() where T : notnull => _scope.ServiceProvider.GetRequiredService<T>();

    public void Start() => _provider.StartAuthorizationModule();

    public void SignIn(string userId) => Get<CurrentUser>().UserId = userId;

    /// <summary>Registers an ordinary user and returns its id.</summary>
    public async Task<string> RegisterUser(string email, string password = "password1", string? name = null)
    {
        // Without a name, the part of the e-mail before '@' is used. Asserting success here makes
        // a failed registration fail the calling test, showing the joined errors.
        var result = await Get<IAccountService>().RegisterUser(new RegisterUserDto
            { Name = name ?? email.Split('@')[0], Email = email, Password = password });
        Assert.True(result.IsSuccess, string.Join(", ", result.Errors));
        return result.Value.User.Id;
    }

    public Task<SeldeLia.DevKit.Core.Helpers.Result<GetAuthenticationDto>> Login(string email, string password) =>
        Get<IAccountService>().Login(new UserLoginDto { Email = email, Password = password });

    public void Dispose()
    {
        // The scope is disposed before the provider that created it.
        _scope.Dispose();
        _provider.Dispose();
    }
}

/// <summary>
/// Subject is empty for SMS messages.
/// </summary>
public record Message(string To, string Subject, string Body);

/// <summary>Keeps what the module sends instead of printing it.</summary>
public sealed partial class Outbox : IEmailService, ISmsService, INotificationHandler<UserRegistered>
{
    public List<Message> Emails { get; } = [];
    public List<Message> Sms { get; } = [];
    public List<UserRegistered> Registered { get; } = [];

    /// <summary>
    /// Records each mail in send order; the isHtml flag is not kept.
    /// </summary>
    public Task Send(string to, string subject, string body, bool isHtml)
    {
        Emails.Add(new Message(to, subject, body));
        return Task.CompletedTask;
    }

    public Task Send(string to, string body)
    {
        Sms.Add(new Message(to, string.Empty, body));
        return Task.CompletedTask;
    }

    public Task Handle(UserRegistered notification, CancellationToken cancellationToken)
    {
        Registered.Add(notification);
        return Task.CompletedTask;
    }

    /// <summary>The code or password in the last message: bold in an e-mail, after ": " in an SMS.</summary>
    public static string CodeIn(Message message) =>
        Code().Match(message.Body) is { Success: true } match ? match.Groups[1].Value : message.Body.Split(": ")[1].Split('\n')[0];

    [GeneratedRegex("<strong>(.+?)</strong>")]
    private static partial Regex Code();
}
