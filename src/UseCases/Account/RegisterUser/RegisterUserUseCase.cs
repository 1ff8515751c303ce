/*
 * Registers a new account and announces it. Handle picks the domain factory by user type, stores
 * the new user and publishes its domain events. For ordinary users it then publishes a
 * UserRegistered integration event, and it returns the new id with an empty message. Operators get
 * no integration event.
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

namespace SeldeLia.DevKit.Authorization.UseCases.Account.RegisterUser
{
    internal class RegisterUserUseCase : BaseCommandHandler, IRequestHandler<RegisterUserRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;
        private readonly IPasswordService _passwordService;

        public RegisterUserUseCase(
            IUserRepository userRepository,
            IPasswordService passwordService,
            IRequestDispatcher requestDispatcher,
            ILogger<RegisterUserUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
            _passwordService = passwordService;
        }

        public async Task<CommandResult> Handle(RegisterUserRequest request, CancellationToken cancellationToken)
        {
            User user;
            // Only UserType.User takes the RegisterUser path; any other value, including one not
            // named in the enum, goes to RegisterOperator.
            if (request.UserType == UserType.User)
            {
                user = User.RegisterUser(_userRepository, _passwordService, request.Email, request.Password, request.Name);
            }
            else
            {
                user = User.RegisterOperator(_userRepository, _passwordService, request.Email, request.Password, request.Name);
            }

            // The user is added before any event is published, so a failed add leaves nothing
            // announced.
            await _userRepository.AddAsync(user);
            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);
            await PublishIntegrationEvent(user);
            return CommandResult.Create(string.Empty, user.Id);
        }

        private async Task PublishIntegrationEvent(User user)
        {
            // Checks the created user's Type, not the request, so the integration event follows
            // whatever type the factory set.
            if (user.Type != UserType.User)
                return;

            var integrationEvent = new UserRegistered(user.Id, user.Email, user.Name);

            await PublishIntegrationEventAsync(integrationEvent);
        }
    }
}
