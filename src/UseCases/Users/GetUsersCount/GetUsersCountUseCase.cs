/*
 * Answers the count query by asking the repository how many users of type UserType.User there are.
 * The handler reads nothing from the request, so every call counts the same set.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.GetUsersCount;

internal class GetUsersCountUseCase : BaseQueryHandler, IRequestHandler<GetUsersCountRequest, long>
{
    private readonly IUserRepository _userRepository;

    public GetUsersCountUseCase(IMapper mapper, IUserRepository userRepository,
        ILogger<GetUsersCountUseCase> logger) : base(mapper, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<long> Handle(GetUsersCountRequest request, CancellationToken cancellationToken)
    {
        return await _userRepository.CountAsync(UserType.User);
    }
}
