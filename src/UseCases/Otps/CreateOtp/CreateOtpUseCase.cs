/*
 * Creates a one-time password for a user. The handler loads the user, records its version and
 * draws a random value from RandomDataGenerator. The user aggregate then builds the OTP from that
 * value, the password service, the contact and the type. The handler sets the user's two-factor
 * state to CodeVerificationPending, saves with the recorded version and publishes the domain
 * events. Only the new OTP's id is returned; the random value is not part of the result.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.CreateOtp;

internal class CreateOtpUseCase : BaseCommandHandler, IRequestHandler<CreateOtpRequest, CommandResult>
{
    private readonly IPasswordService _passwordService;
    private readonly IUserRepository _userRepository;

    public CreateOtpUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        IPasswordService passwordService, ILogger<CreateOtpUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
        _passwordService = passwordService;
    }

    public async Task<CommandResult> Handle(CreateOtpRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(request.UserId);
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.UserId);
        }

        var oldVersion = user.Version;

        var randomOtp = RandomDataGenerator.GetRandomNumber(4);
        var createdOtp = user.CreateOtp(_passwordService, randomOtp, request.Contact, request.Type);

        // The state change is saved in the same versioned update as the new OTP.
        user.SetTwoFactorState(TwoFactorState.CodeVerificationPending);

        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);

        await PublishDomainEventsAsync(user.GetDomainEvents());

        return CommandResult.Create(string.Empty, createdOtp.Id);
    }
}
