/*
 * Checks an OTP password without changing stored data. It loads the user, passes the OTP id,
 * password and password service to the user's ValidateOtp, and returns true once that call
 * returns. Nothing is saved and no domain events are published.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.ValidateOtp;

internal class ValidateOtpUseCase : BaseQueryHandler, IRequestHandler<ValidateOtpRequest, bool>
{
    private readonly IPasswordService _passwordService;
    private readonly IUserRepository _userRepository;

    public ValidateOtpUseCase(IUserRepository userRepository,
        IPasswordService passwordService,
        IMapper mapper,
        ILogger<ValidateOtpUseCase> logger) : base(mapper, logger)
    {
        _userRepository = userRepository;
        _passwordService = passwordService;
    }

    public async Task<bool> Handle(ValidateOtpRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(request.UserId);
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.UserId);
        }

        user.ValidateOtp(_passwordService, request.OtpId, request.Password);

        // The result is true whenever ValidateOtp returns; this method never returns false.
        return true;
    }
}
