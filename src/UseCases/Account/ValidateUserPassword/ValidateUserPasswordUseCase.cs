/*
 * Answers the password query for a user looked up by email. It throws UserNotFound if there is no
 * such user, otherwise asks the user to validate the password with the password service and
 * returns true. This handler saves nothing and publishes no events.
 */
#region Using Directives

using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using MediatR;
using Microsoft.Extensions.Logging;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.ValidateUserPassword
{
    internal class ValidateUserPasswordUseCase : BaseQueryHandler, IRequestHandler<ValidateUserPasswordRequest, bool>
    {
        private readonly IUserRepository _userRepository;
        private readonly IPasswordService _passwordService;

        public ValidateUserPasswordUseCase(
            IUserRepository userRepository,
            IPasswordService passwordService,
            IMapper mapper,
            ILogger<ValidateUserPasswordUseCase> logger)
            : base(mapper, logger)
        {
            _userRepository = userRepository;
            _passwordService = passwordService;
        }

        public async Task<bool> Handle(ValidateUserPasswordRequest request, CancellationToken cancellationToken)
        {
            var user = await _userRepository.GetByEmailAsync(request.Email);
            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(request.Email);
            }

            user.ValidatePassword(_passwordService, request.Password);

            // True is returned whenever ValidatePassword returns normally. An unknown email throws
            // instead of yielding false, and the handler itself never returns false.
            return true;
        }
    }
}
