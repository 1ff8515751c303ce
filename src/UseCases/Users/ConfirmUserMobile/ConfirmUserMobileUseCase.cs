/*
 * Confirms the mobile number of the user who holds it. The user is looked up by that number, and
 * no match ends the call with the not-found exception built from the number. The user is saved
 * against the version it had when loaded, and only after that save are its domain events
 * published. The caller receives the user's id with an empty message.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ConfirmUserMobile;

internal class ConfirmUserMobileUseCase : BaseCommandHandler, IRequestHandler<ConfirmUserMobileRequest, CommandResult>
{
    private readonly IUserRepository _userRepository;

    public ConfirmUserMobileUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        ILogger<ConfirmUserMobileUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<CommandResult> Handle(ConfirmUserMobileRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByMobileAsync(request.Mobile);
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.Mobile);
        }

        // Read ahead of ConfirmMobile so that the update receives the pre-change version, not
        // whatever the confirmation leaves on the user.
        var oldVersion = user.Version;

        user.ConfirmMobile();
        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);
        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create(string.Empty, user.Id);
    }
}
