/*
 * Answers the query for one user by id. The repository is asked for that id, a null answer becomes
 * the not-found exception built from the id, and a found user is mapped by AutoMapper into
 * GetUserDto. No user type is checked here, so any user the repository returns for that id is
 * mapped.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Exceptions;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.GetUserById;

internal class GetUserByIdUseCase : BaseQueryHandler, IRequestHandler<GetUserByIdRequest, GetUserDto>
{
    private readonly IUserRepository _userRepository;

    public GetUserByIdUseCase(IMapper mapper, IUserRepository userRepository, ILogger<GetUserByIdUseCase> logger)
        : base(mapper, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<GetUserDto> Handle(GetUserByIdRequest request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(request.UserId);
        if (user is null)
        {
            throw AuthorizationExceptions.UserNotFound(request.UserId);
        }

        return _mapper.Map<GetUserDto>(user);
    }
}
