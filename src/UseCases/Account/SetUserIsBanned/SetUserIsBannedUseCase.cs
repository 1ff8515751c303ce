/*
 * Bans or unbans a user by id on behalf of the current caller. Handle loads the user, refuses to
 * act on the caller's own account and applies Ban or Unban by the flag. It then saves with the
 * version read before the change, publishes domain events and returns the user's id.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserIsBanned
{

    internal class SetUserIsBannedUseCase : BaseCommandHandler, IRequestHandler<SetUserIsBannedRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;
        private readonly ICurrentUser _currentUser;

        public SetUserIsBannedUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            ICurrentUser currentUser,
            ILogger<SetUserIsBannedUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
            _currentUser = currentUser;
        }

        public async Task<CommandResult> Handle(SetUserIsBannedRequest request, CancellationToken cancellationToken)
        {
            var user = await _userRepository.GetByIdAsync(request.UserId);
            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(request.UserId);
            }

            // The self check covers both directions, so callers can neither ban nor unban
            // themselves. It runs after the lookup, so an unknown id reports UserNotFound first.
            if (_currentUser.GetUserId() == user.Id)
            {
                throw AuthorizationExceptions.SelfBanIsNotAllowed();
            }

            // Captured before Ban or Unban so the update is checked against the version that was
            // loaded.
            var beforeVersion = user.Version;
            if (request.IsBanned)
            {
                user.Ban();
            }
            else
            {
                user.Unban();
            }
            await _userRepository.ConcurrencySafeUpdateAsync(user, beforeVersion);

            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);

            return CommandResult.Create(string.Empty, user.Id);
        }
    }
}
