/*
 * Renames a role on all users returned for the old name. Each user is changed in memory and its
 * domain events are gathered into one list. The users are then written in a single UpdateManyAsync
 * call with no version check, and the gathered events are published only after that write.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Domain.Events;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.UpdateOperatorsRoleName;

internal class UpdateOperatorsRoleNameUseCase : BaseCommandHandler,
    IRequestHandler<UpdateOperatorsRoleNameRequest, CommandResult>
{
    private readonly IUserRepository _userRepository;

    public UpdateOperatorsRoleNameUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        ILogger<UpdateOperatorsRoleNameUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<CommandResult> Handle(UpdateOperatorsRoleNameRequest request,
        CancellationToken cancellationToken)
    {
        // The lookup takes only the role name, with no user type.
        var users = await _userRepository.GetByRoleName(request.OldRoleName);
        var domainEvents = new List<IDomainEvent>();
        foreach (var user in users)
        {
            user.UpdateRoleName(request.OldRoleName, request.NewRoleName);
            domainEvents.AddRange(user.GetDomainEvents());
        }

        await _userRepository.UpdateManyAsync(users);
        await PublishDomainEventsAsync(domainEvents);

        // Both result values are empty strings, as the command touches many users rather than one.
        return CommandResult.Create(string.Empty, string.Empty);
    }
}
