/*
 * Locks out the user whose email the command names. The handler loads the user, calls Lockout and
 * saves with the version read before the change. It then publishes the user's domain events and
 * returns the user's id with an empty message.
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

namespace SeldeLia.DevKit.Authorization.UseCases.Account.LockoutUser
{

    internal class LockoutUserUseCase : BaseCommandHandler, IRequestHandler<LockoutUserRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;

        public LockoutUserUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            ILogger<LockoutUserUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
        }

        public async Task<CommandResult> Handle(LockoutUserRequest request, CancellationToken cancellationToken)
        {
            var user = await _userRepository.GetByEmailAsync(request.Email);
            // A missing user ends the command with an exception, so nothing is saved or published.
            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(request.Email);
            }
            // Read before Lockout so the update receives the version the user was loaded with.
            var beforeVersion = user.Version;
            user.Lockout();
            await _userRepository.ConcurrencySafeUpdateAsync(user, beforeVersion);

            // Events go out only after the save completes. The request's token is not passed, so
            // publishing ignores the request's cancellation.
            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);

            return CommandResult.Create(string.Empty, user.Id);
        }
    }
}
