/*
 * Turns two-factor on or off for a user by id. Handle loads the user, throws UserNotFound when the
 * user is absent and calls EnableTwoFactor or DisableTwoFactor by the flag. It then saves with the
 * version read beforehand, publishes domain events and returns the id with an empty message.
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

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserTwoFactor
{

    internal class SetUserTwoFactorUseCase : BaseCommandHandler, IRequestHandler<SetUserTwoFactorRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;

        public SetUserTwoFactorUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            ILogger<SetUserTwoFactorUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
        }

        public async Task<CommandResult> Handle(SetUserTwoFactorRequest request, CancellationToken cancellationToken)
        {
            var user = await _userRepository.GetByIdAsync(request.UserId);
            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(request.UserId);
            }
            // Captured before either toggle so the save is checked against the version that was
            // loaded.
            var beforeVersion = user.Version;
            if (request.TwoFactorEnabled)
            {
                user.EnableTwoFactor();
            }
            else
            {
                user.DisableTwoFactor();
            }
            // Saving precedes publishing, so if the update throws, no events are published.
            await _userRepository.ConcurrencySafeUpdateAsync(user, beforeVersion);

            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);

            return CommandResult.Create(string.Empty, user.Id);
        }
    }
}
