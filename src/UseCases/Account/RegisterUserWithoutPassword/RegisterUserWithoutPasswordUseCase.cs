/*
 * Creates an account with no password, marks its email confirmed, stores it and publishes its
 * domain events. When the created user's Type is UserType.User, it also publishes a UserRegistered
 * integration event. Returns the new id with an empty message.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Contracts.IntegrationEvents;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;
using UserRegistered = SeldeLia.DevKit.Contracts.IntegrationEvents.UserRegistered;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUserWithoutPassword
{
    internal class RegisterUserWithoutPasswordUseCase : BaseCommandHandler, IRequestHandler<RegisterUserWithoutPasswordRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;

        public RegisterUserWithoutPasswordUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            ILogger<RegisterUserWithoutPasswordUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
        }

        public async Task<CommandResult> Handle(RegisterUserWithoutPasswordRequest request, CancellationToken cancellationToken)
        {
            User user = User.RegisterUserWithoutPassword(_userRepository, request.Email, request.Name);

            // Confirmation happens before AddAsync, so the stored user is already confirmed, and
            // any domain events ConfirmEmail raises are included in the later publish.
            user.ConfirmEmail();

            await _userRepository.AddAsync(user);
            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);
            await PublishIntegrationEvent(user);
            return CommandResult.Create(string.Empty, user.Id);
        }

        private async Task PublishIntegrationEvent(User user)
        {
            // Type comes from the factory, since the request carries none; other types skip the
            // integration event.
            if (user.Type != UserType.User)
                return;

            var integrationEvent = new UserRegistered(user.Id, user.Email, user.Name);

            await PublishIntegrationEventAsync(integrationEvent);
        }
    }
}
