/*
 * Unlocks the user with the given email. It loads the user, calls Unlock and saves with the
 * version read before the change. It then publishes the user's domain events and returns the id
 * with an empty message.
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

namespace SeldeLia.DevKit.Authorization.UseCases.Account.UnlockUser
{

    internal class UnlockUserUseCase : BaseCommandHandler, IRequestHandler<UnlockUserRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;

        public UnlockUserUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            ILogger<UnlockUserUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
        }

        public async Task<CommandResult> Handle(UnlockUserRequest request, CancellationToken cancellationToken)
        {
            var user = await _userRepository.GetByEmailAsync(request.Email);
            // No match ends the command with UserNotFound carrying the email, and nothing is
            // saved.
            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(request.Email);
            }
            // Read before Unlock so the update is checked against the version that was loaded.
            var beforeVersion = user.Version;
            user.Unlock();
            await _userRepository.ConcurrencySafeUpdateAsync(user, beforeVersion);

            // Publishing runs after the save and does not observe the request's cancellation
            // token.
            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);

            return CommandResult.Create(string.Empty, user.Id);
        }
    }
}
