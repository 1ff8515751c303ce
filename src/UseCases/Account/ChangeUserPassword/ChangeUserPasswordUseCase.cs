/*
 * Changes the signed-in user's password. It loads the user named by the current user's id, runs
 * the old-password check and the password change on the user object, saves with a version check,
 * and then publishes the user's domain events. Events are published only after the save call
 * returns, and a missing user ends the command with an exception rather than a result.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Account.ChangeUserPassword;

internal class ChangeUserPasswordUseCase : BaseCommandHandler, IRequestHandler<ChangeUserPasswordRequest, CommandResult>
{
    private readonly IUserRepository _userRepository;
    private readonly IPasswordService _passwordService;
    private readonly ICurrentUser _currentUser;
    public ChangeUserPasswordUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher, IPasswordService passwordService, ICurrentUser currentUser, ILogger<ChangeUserPasswordUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
        _passwordService = passwordService;
        _currentUser = currentUser;
    }

    public async Task<CommandResult> Handle(ChangeUserPasswordRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(_currentUser.GetUserId());
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(_currentUser.GetUserId());
        }

        // The version is captured before the password calls so that the save compares against the
        // version that was read.
        var entityVersion = user.Version;

        user.ValidatePassword(_passwordService, request.OldPassword);
        user.ChangePassword(_passwordService, request.NewPassword);

        await _userRepository.ConcurrencySafeUpdateAsync(user, entityVersion);

        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create("", user.Id);
    }
}
