/*
 * Assigns roles to a user. It loads the user by UserId and checks that every requested name
 * matches the SystemName of an existing role. It then applies the list through the domain method,
 * saves with the version read before the change, and publishes the user's domain events. Any
 * unknown name aborts the command before the user is changed, so no partial update is stored.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.UpdateOperatorRoles;

internal class UpdateOperatorRolesUseCase : BaseCommandHandler,
    IRequestHandler<UpdateOperatorRolesRequest, CommandResult>
{
    private readonly IRoleAccessorService _roleAccessorService;
    private readonly IUserRepository _userRepository;

    public UpdateOperatorRolesUseCase(IUserRepository userRepository,
        IRequestDispatcher requestDispatcher,
        IRoleAccessorService roleAccessorService,
        ILogger<UpdateOperatorRolesUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
        _roleAccessorService = roleAccessorService;
    }

    public async Task<CommandResult> Handle(UpdateOperatorRolesRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(request.UserId);
        // Only existence is checked here; unlike GetOperatorUseCase, the user's type is not.
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.UserId);
        }

        var existingRoles = await _roleAccessorService.GetRoles();

        foreach (var roleSystemName in request.Roles)
        {
            // The match on SystemName is exact and case-sensitive. Duplicate names in the request
            // each pass on their own, and an empty list skips the loop entirely.
            if (existingRoles.Any(r => r.SystemName == roleSystemName) is false)
            {
                throw AuthorizationExceptions.RoleNotFound(roleSystemName);
            }
        }

        var oldVersion = user.Version;

        user.UpdateRoles(request.Roles);

        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);

        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create(string.Empty, user.Id);
    }
}
