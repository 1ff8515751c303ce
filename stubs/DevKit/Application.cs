// Stand-in for the framework's application layer: commands, queries, their handlers' bases, the
// request dispatcher contract, application services and the host services the module calls.
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Domain.Events;

namespace SeldeLia.DevKit.Application.Commands
{
    public abstract class BaseCommand : IRequest<CommandResult>;

    public abstract class BaseCommandHandler
    {
        protected readonly IRequestDispatcher _requestDispatcher;
        protected readonly ILogger _logger;

        protected BaseCommandHandler(IRequestDispatcher requestDispatcher, ILogger logger)
        {
            _requestDispatcher = requestDispatcher;
            _logger = logger;
        }

        protected async Task PublishDomainEventsAsync(IEnumerable<IDomainEvent> domainEvents,
            CancellationToken cancellationToken = default)
        {
            foreach (var domainEvent in domainEvents)
            {
                await _requestDispatcher.Publish(domainEvent, cancellationToken);
            }
        }

        protected Task PublishIntegrationEventAsync(INotification integrationEvent,
            CancellationToken cancellationToken = default) =>
            _requestDispatcher.Publish(integrationEvent, cancellationToken);
    }
}

namespace SeldeLia.DevKit.Application.Queries
{
    public abstract class BaseQuery<T> : IRequest<T>
    {
        protected BaseQuery(QueryOptions? options)
        {
            Options = options;
        }

        public QueryOptions? Options { get; }
    }

    public abstract class BaseQueryHandler
    {
        protected readonly IMapper _mapper;
        protected readonly ILogger _logger;

        protected BaseQueryHandler(IMapper mapper, ILogger logger)
        {
            _mapper = mapper;
            _logger = logger;
        }
    }
}

namespace SeldeLia.DevKit.Application.Dtos
{
    public class GetEntityDto
    {
        public string Id { get; set; } = string.Empty;
    }
}

namespace SeldeLia.DevKit.Application.Srvices
{
    /// <summary>
    /// Sends commands and queries to their handlers and publishes events. A request that fails
    /// validation or whose handler throws comes back as a failed result; nothing is thrown.
    /// </summary>
    public interface IRequestDispatcher
    {
        Task<Result<CommandResult>> SendCommand(Commands.BaseCommand command);
        Task<Result<T>> SendQuery<T>(Queries.BaseQuery<T> query);
        Task Publish(INotification notification, CancellationToken cancellationToken = default);
    }

    public abstract class ApplicationService
    {
        protected readonly IRequestDispatcher _requestDispatcher;

        protected ApplicationService(IRequestDispatcher requestDispatcher)
        {
            _requestDispatcher = requestDispatcher;
        }
    }

    public interface IEmailService
    {
        Task Send(string to, string subject, string body, bool isHtml);
    }

    public interface ISmsService
    {
        Task Send(string to, string body);
    }

    public interface ICurrentUser
    {
        string GetUserId();
    }
}
