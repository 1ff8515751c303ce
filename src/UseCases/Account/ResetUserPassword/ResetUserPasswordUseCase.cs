/*
 * Resets a user's password through a generated one-time code. Handle finds the user by email or
 * mobile, creates an OTP of type ResetPassword for the contact and resets the password with that
 * same code. It then saves with the version read beforehand, publishes domain events and returns a
 * localized message naming the contact.
 */
#region Using Directives

using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Authorization.Resources;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

#endregion

namespace SeldeLia.DevKit.Authorization.UseCases.Account.ResetUserPassword
{

    internal class ResetUserPasswordUseCase : BaseCommandHandler, IRequestHandler<ResetUserPasswordRequest, CommandResult>
    {
        private readonly IUserRepository _userRepository;
        private readonly IPasswordService _passwordService;
        private readonly IStringLocalizer<AuthorizationResource> _localizer;

        public ResetUserPasswordUseCase(
            IUserRepository userRepository,
            IRequestDispatcher requestDispatcher,
            IPasswordService passwordService,
            IStringLocalizer<AuthorizationResource> localizer,
            ILogger<ResetUserPasswordUseCase> logger)
            : base(requestDispatcher, logger)
        {
            _userRepository = userRepository;
            _passwordService = passwordService;
            _localizer = localizer;
        }

        public async Task<CommandResult> Handle(ResetUserPasswordRequest request, CancellationToken cancellationToken)
        {
            // Email is tried first. The mobile lookup runs only when no email matches, and
            // UserNotFound is thrown with the contact when neither matches.
            var user = await _userRepository.GetByEmailAsync(request.Contact);
            if (user == null)
            {
                user = await _userRepository.GetByMobileAsync(request.Contact);
                if (user == null)
                {
                    throw AuthorizationExceptions.UserNotFound(request.Contact);
                }
            }

            var beforeVersion = user.Version;
            // The value from GetRandomString(8) is first given to CreateOtp and then the same
            // value to ResetPassword, so the reset uses the code generated in this call.
            var otp = RandomDataGenerator.GetRandomString(8);
            user.CreateOtp(_passwordService, otp, request.Contact, OtpType.ResetPassword);
            user.ResetPassword(_passwordService, otp);
            await _userRepository.ConcurrencySafeUpdateAsync(user, beforeVersion);

            await PublishDomainEventsAsync(user.GetDomainEvents(), CancellationToken.None);

            // The localized User_Password_Reset text is used as a format string, and the contact
            // fills its {0} placeholder.
            return CommandResult.Create(string.Format(_localizer[AuthorizationResource.User_Password_Reset], request.Contact), user.Id);
        }
    }
}
