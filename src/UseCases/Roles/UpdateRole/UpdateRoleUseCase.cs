using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Contracts.IntegrationEvents;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.UpdateRole;

internal class UpdateRoleUseCase : BaseCommandHandler, IRequestHandler<UpdateRoleRequest, CommandResult>
{
    private readonly IRoleRepository _roleRepository;

    public UpdateRoleUseCase(IRoleRepository roleRepository, IRequestDispatcher requestDispatcher,
        ILogger<UpdateRoleUseCase> logger) : base(requestDispatcher, logger)
    {
        _roleRepository = roleRepository;
    }

    /// <summary>
    /// Saves the new name with the version check, then announces the rename so that the users
    /// holding the old name get the new one.
    /// </summary>
    public async Task<CommandResult> Handle(UpdateRoleRequest request, CancellationToken cancellationToken)
    {
        var role = await _roleRepository.GetByIdAsync(request.Id);
        if (role is null)
        {
            throw AuthorizationExceptions.RoleNotFound(request.Id);
        }

        // Captured before Update, so that the save is checked against the version as read and a
        // rename can be detected.
        var oldVersion = role.Version;
        var oldName = role.Name;

        role.Update(_roleRepository, request.Name);

        await _roleRepository.ConcurrencySafeUpdateAsync(role, oldVersion);
        // Events are published only after the save returns.
        await PublishDomainEventsAsync(role.GetDomainEvents());

        // No event when the name is unchanged, so resaving the same name leaves users' roles
        // untouched.
        if (oldName != role.Name)
        {
            await PublishIntegrationEventAsync(new RoleNameChanged(oldName, role.Name));
        }

        return CommandResult.Create(string.Empty, role.Id);
    }
}
