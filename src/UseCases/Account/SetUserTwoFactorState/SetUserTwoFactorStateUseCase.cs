/*
 * Sets a user's two-factor state to the value in the command. Handle loads the user by id, throws
 * UserNotFound if the user is absent and passes the state to SetTwoFactorState. It then saves with
 * the version read beforehand, publishes domain events and returns the id with an empty message.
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

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserTwoFactorState
{

    internal class SetUserTwoFactorStateUseCase : BaseCommandHandler, IRequestHandler<SetUserTwoFactorStateRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;

        public SetUserTwoFactorStateUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            ILogger<SetUserTwoFactorStateUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
        }

        public async Task<CommandResult> Handle(SetUserTwoFactorStateRequest request, CancellationToken cancellationToken)
        {
            var user = await _userRepository.GetByIdAsync(request.UserId);
            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(request.UserId);
            }
            var beforeVersion = user.Version;
            // The request value reaches the domain unchanged, so any check on it is left to User.
            user.SetTwoFactorState(request.TwoFactorState);
            // Uses the version captured before SetTwoFactorState, so the save is checked against
            // the loaded state.
            await _userRepository.ConcurrencySafeUpdateAsync(user, beforeVersion);

            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);

            return CommandResult.Create(string.Empty, user.Id);
        }
    }
}
