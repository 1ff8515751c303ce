using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.ChangeUserMobile;

internal class ChangeUserMobileUseCase : BaseCommandHandler, IRequestHandler<ChangeUserMobileRequest, CommandResult>
{
    private readonly ICurrentUser _currentUser;
    private readonly IUserRepository _userRepository;

    public ChangeUserMobileUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        ICurrentUser currentUser, ILogger<ChangeUserMobileUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
        _currentUser = currentUser;
    }

    public async Task<CommandResult> Handle(ChangeUserMobileRequest request, CancellationToken cancellationToken)
    {
        // The user comes from the current session, never from the request.
        var user = await _userRepository.GetByIdAsync(_currentUser.GetUserId());
        if (user is null)
        {
            // A signed-in id with no stored record throws not found carrying that id.
            throw AuthorizationExceptions.UserNotFound(_currentUser.GetUserId());
        }

        // Version read before the change; the update is made against it.
        var oldVersion = user.Version;

        user.ChangeMobile(_userRepository, request.Mobile);
        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);
        // Events go out only after the save.
        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create(string.Empty, user.Id);
    }
}
