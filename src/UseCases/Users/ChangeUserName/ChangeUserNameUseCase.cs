using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserName;

internal class ChangeUserNameUseCase : BaseCommandHandler, IRequestHandler<ChangeUserNameRequest, CommandResult>
{
    private readonly ICurrentUser _currentUser;
    private readonly IUserRepository _userRepository;

    public ChangeUserNameUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        ICurrentUser currentUser, ILogger<ChangeUserNameUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
        _currentUser = currentUser;
    }

    public async Task<CommandResult> Handle(ChangeUserNameRequest request, CancellationToken cancellationToken)
    {
        // The target is always the signed-in user; the request carries only the new name.
        var user = await _userRepository.GetByIdAsync(_currentUser.GetUserId());
        if (user is null)
        {
            // A session id with no stored user throws not found with that id.
            throw AuthorizationExceptions.UserNotFound(_currentUser.GetUserId());
        }

        // Version read before ChangeName so the save is checked against it.
        var oldVersion = user.Version;

        user.ChangeName(_userRepository, request.Name);
        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);
        // Events are published only once the save has returned.
        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create(string.Empty, user.Id);
    }
}
