/*
 * Stamps a user's last login time with the current time. Handle loads the user by id, throws
 * UserNotFound if the user is absent and calls SetLastLoginTimeToNow. It then saves with the
 * version read before the change, publishes domain events and returns the id with an empty
 * message.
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

namespace SeldeLia.DevKit.Authorization.UseCases.Account.SetUserLastLoginTime
{

    internal class SetUserLastLoginTimeUseCase : BaseCommandHandler, IRequestHandler<SetUserLastLoginTimeRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;

        public SetUserLastLoginTimeUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            ILogger<SetUserLastLoginTimeUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
        }

        public async Task<CommandResult> Handle(SetUserLastLoginTimeRequest request, CancellationToken cancellationToken)
        {
            var user = await _userRepository.GetByIdAsync(request.UserId);
            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(request.UserId);
            }
            // Read before the change so the update is compared with the loaded version.
            var beforeVersion = user.Version;
            user.SetLastLoginTimeToNow();
            await _userRepository.ConcurrencySafeUpdateAsync(user, beforeVersion);

            // The request's token is not passed, so publishing is not cancelled along with the
            // request.
            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);

            return CommandResult.Create(string.Empty, user.Id);
        }
    }
}
