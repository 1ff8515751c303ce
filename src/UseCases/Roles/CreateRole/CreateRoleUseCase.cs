using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.CreateRole;

internal class CreateRoleUseCase : BaseCommandHandler, IRequestHandler<CreateRoleRequest, CommandResult>
{
    private readonly IRoleRepository _roleRepository;

    public CreateRoleUseCase(IRoleRepository roleRepository, IRequestDispatcher requestDispatcher,
        ILogger<CreateRoleUseCase> logger) : base(requestDispatcher, logger)
    {
        _roleRepository = roleRepository;
    }

    public async Task<CommandResult> Handle(CreateRoleRequest request, CancellationToken cancellationToken)
    {
        var role = Role.Create(_roleRepository, request.Name);

        await _roleRepository.AddAsync(role);
        // Events are published only after the insert, so handlers see a stored role.
        await PublishDomainEventsAsync(role.GetDomainEvents());

        // The message is empty; the new role's id is the result.
        return CommandResult.Create(string.Empty, role.Id);
    }
}
