// Stand-ins for what the host application provides: the request dispatcher (MediatR in process),
// e-mail and SMS senders that print each message, the signed-in user the host was given, and
// roles and permissions read from configuration (Administration:Roles). One registration adds
// them all.
using System.ComponentModel.DataAnnotations;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Infrastructure.Database;
using SeldeLia.DevKit.Infrastructure.Settings;

namespace SeldeLia.DevKit.StandIns;

public static class StandInRegistration
{
    public static IServiceCollection AddDevKitStandIns(this IServiceCollection services,
        IConfiguration configuration, string? currentUserId = null)
    {
        services.AddLogging();
        services.AddSingleton(configuration);
        services.AddSingleton(configuration.GetSection("MongoDb").Get<MongoDbSettings>() ?? new MongoDbSettings());
        services.AddSingleton(configuration.GetSection("Application").Get<ApplicationSettings>() ?? new ApplicationSettings());
        services.AddScoped<IRequestDispatcher, RequestDispatcher>();
        services.AddSingleton<IEmailService, ConsoleEmailService>();
        services.AddSingleton<ISmsService, ConsoleSmsService>();
        services.AddSingleton(new CurrentUser { UserId = currentUserId ?? string.Empty });
        services.AddSingleton<ICurrentUser>(sp => sp.GetRequiredService<CurrentUser>());
        services.AddSingleton<ConfiguredRoles>();
        services.AddSingleton<IRoleAccessorService>(sp => sp.GetRequiredService<ConfiguredRoles>());
        services.AddSingleton<IPermissionAccessorService>(sp => sp.GetRequiredService<ConfiguredRoles>());
        return services;
    }
}

public class RequestDispatcher(IMediator mediator) : IRequestDispatcher
{
    public Task<Result<CommandResult>> SendCommand(BaseCommand command) => Send(command);

    public Task<Result<T>> SendQuery<T>(BaseQuery<T> query) => Send(query);

    public Task Publish(INotification notification, CancellationToken cancellationToken = default) =>
        mediator.Publish((object)notification, cancellationToken);

    private async Task<Result<T>> Send<T>(IRequest<T> request)
    {
        var validationResults = new List<ValidationResult>();
        if (!Validator.TryValidateObject(request, new ValidationContext(request), validationResults, true))
        {
            return Result.Failure<T>(validationResults.Select(v => v.ErrorMessage ?? string.Empty).ToArray());
        }

        try
        {
            return Result.Success(await mediator.Send(request));
        }
        catch (Exception exception)
        {
            return Result.Failure<T>(exception.Message);
        }
    }
}

public class ConsoleEmailService : IEmailService
{
    public Task Send(string to, string subject, string body, bool isHtml)
    {
        Console.WriteLine($"[e-mail] to: {to}\n[e-mail] subject: {subject}\n{body}");
        return Task.CompletedTask;
    }
}

public class ConsoleSmsService : ISmsService
{
    public Task Send(string to, string body)
    {
        Console.WriteLine($"[sms] to: {to}\n{body}");
        return Task.CompletedTask;
    }
}

public class CurrentUser : ICurrentUser
{
    public string UserId { get; set; } = string.Empty;

    public string GetUserId() => UserId;
}

public class ConfiguredRoles(IConfiguration configuration) : IRoleAccessorService, IPermissionAccessorService
{
    private readonly List<GetRoleContractDto> _roles =
        configuration.GetSection("Administration:Roles").Get<List<GetRoleContractDto>>() ?? [];

    public Task<List<GetRoleContractDto>> GetRoles() => Task.FromResult(_roles);

    public Task<List<string>> GetAllRolesName() => Task.FromResult(_roles.Select(r => r.SystemName).ToList());

    public Task<List<string>> GetRolePermissions(IEnumerable<string> roleNames) =>
        Task.FromResult(_roles.Where(r => roleNames.Contains(r.SystemName))
            .SelectMany(r => r.Permissions).Distinct().ToList());

    public Task<List<string>> GetAllPermissionsName() =>
        Task.FromResult(_roles.SelectMany(r => r.Permissions).Distinct().ToList());
}
