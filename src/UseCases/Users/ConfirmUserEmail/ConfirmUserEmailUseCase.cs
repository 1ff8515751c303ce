/*
 * Confirms the e-mail address of the user who holds it. The user is loaded by that address, and a
 * missing user ends the call with the not-found exception built from the address. The confirmed
 * user is written back before its domain events are published, so an update that throws publishes
 * nothing. The result carries the user's id and an empty message.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ConfirmUserEmail;

internal class ConfirmUserEmailUseCase : BaseCommandHandler, IRequestHandler<ConfirmUserEmailRequest, CommandResult>
{
    private readonly IUserRepository _userRepository;

    public ConfirmUserEmailUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        ILogger<ConfirmUserEmailUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<CommandResult> Handle(ConfirmUserEmailRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByEmailAsync(request.Email);
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.Email);
        }

        // Taken before ConfirmEmail so that the update is given the version the user had when it
        // was loaded.
        var oldVersion = user.Version;

        user.ConfirmEmail();
        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);
        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create(string.Empty, user.Id);
    }
}
