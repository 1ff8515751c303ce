/*
 * Changes the calling user's email. The user is loaded by the id from ICurrentUser, and
 * ChangeEmail applies the new address, receiving the repository itself. The user is then saved
 * with the version read before the change, and its domain events are published.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserEmail;

internal class ChangeUserEmailUseCase : BaseCommandHandler, IRequestHandler<ChangeUserEmailRequest, CommandResult>
{
    private readonly ICurrentUser _currentUser;
    private readonly IUserRepository _userRepository;

    public ChangeUserEmailUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        ICurrentUser currentUser, ILogger<ChangeUserEmailUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
        _currentUser = currentUser;
    }

    public async Task<CommandResult> Handle(ChangeUserEmailRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(_currentUser.GetUserId());
        if (user is null)
        {
            // GetUserId is called a second time here only to put the id into the exception.
            throw AuthorizationExceptions.UserNotFound(_currentUser.GetUserId());
        }

        var oldVersion = user.Version;

        // Any lookups ChangeEmail makes through the repository happen before the versioned save
        // below.
        user.ChangeEmail(_userRepository, request.Email);
        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);
        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create(string.Empty, user.Id);
    }
}
