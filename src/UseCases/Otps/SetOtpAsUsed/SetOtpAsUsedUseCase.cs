/*
 * Marks an OTP as used. It loads the user by UserId, lets the user aggregate mark the OTP given by
 * OtpId, saves with the version read before the change and publishes the resulting domain events.
 */
using SeldeLia.DevKit.Application.Commands;
using SeldeLia.DevKit.Application.Srvices;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Core.Helpers;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.SetOtpAsUsed;

internal class SetOtpAsUsedUseCase : BaseCommandHandler, IRequestHandler<SetOtpAsUsedRequest, CommandResult>
{
    private readonly IUserRepository _userRepository;

    public SetOtpAsUsedUseCase(IUserRepository userRepository, IRequestDispatcher requestDispatcher,
        ILogger<SetOtpAsUsedUseCase> logger) : base(requestDispatcher, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<CommandResult> Handle(SetOtpAsUsedRequest request, CancellationToken cancellationToken)
    {
        // The OTP is reached through the user named in the request, not looked up by its own id as
        // in GetOtpByIdUseCase.
        var user = await _userRepository.GetByIdAsync(request.UserId);
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.UserId);
        }

        var oldVersion = user.Version;
        user.SetOtpAsUsed(request.OtpId);

        await _userRepository.ConcurrencySafeUpdateAsync(user, oldVersion);

        await PublishDomainEventsAsync(user.GetDomainEvents());

        // The result carries the user's id, not the OTP's.
        return CommandResult.Create(string.Empty, user.Id);
    }
}
