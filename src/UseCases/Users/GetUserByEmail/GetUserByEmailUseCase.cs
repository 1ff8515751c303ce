/*
 * Answers the query for one user by e-mail. The user is looked up by the exact address and mapped
 * through AutoMapper into GetUserDto. A missing user is reported by throwing the not-found
 * exception built from the address, so a caller never receives a null result.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.GetUserByEmail;

internal class GetUserByEmailUseCase : BaseQueryHandler, IRequestHandler<GetUserByEmailRequest, GetUserDto>
{
    private readonly IUserRepository _userRepository;

    public GetUserByEmailUseCase(IMapper mapper, IUserRepository userRepository,
        ILogger<GetUserByEmailUseCase> logger) : base(mapper, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<GetUserDto> Handle(GetUserByEmailRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByEmailAsync(request.Email);
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.Email);
        }

        return _mapper.Map<GetUserDto>(user);
    }
}
