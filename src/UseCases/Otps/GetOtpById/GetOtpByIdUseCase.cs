/*
 * Fetches one OTP through the user that owns it. The repository finds the owning user from the OTP
 * id, the user returns the OTP, and the owner's id is set on the mapped GetOtpDto.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Authorization.Exceptions;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Otps.GetOtpById;

internal class GetOtpByIdUseCase : BaseQueryHandler, IRequestHandler<GetOtpByIdRequest, GetOtpDto>
{
    private readonly IUserRepository _userRepository;

    public GetOtpByIdUseCase(IMapper mapper, IUserRepository userRepository, ILogger<GetOtpByIdUseCase> logger) : base(
        mapper, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<GetOtpDto> Handle(GetOtpByIdRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByOtpIdAsync(request.OtpId);
        // When no user owns that id, the handler raises OtpNotFound rather than UserNotFound.
        if (user is null)
        {
            throw AuthorizationExceptions.OtpNotFound(request.OtpId);
        }

        var otp = user.GetOtpById(request.OtpId);
        var otpDto = _mapper.Map<GetOtpDto>(otp);
        otpDto.UserId = user.Id;

        return otpDto;
    }
}
