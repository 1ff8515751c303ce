/*
 * Answers whether an e-mail is registered by loading the user with that address and testing the
 * result for null. A found user gives true and a null result gives false. Unlike the by-e-mail
 * query, a missing user raises no exception here.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.IsEmailRegistered;

internal class IsEmailRegisteredUseCase : BaseQueryHandler, IRequestHandler<IsEmailRegisteredRequest, bool>
{
    private readonly IUserRepository _userRepository;

    public IsEmailRegisteredUseCase(IMapper mapper, IUserRepository userRepository,
        ILogger<IsEmailRegisteredUseCase> logger) : base(mapper, logger)
    {
        _userRepository = userRepository;
    }

    public async Task<bool> Handle(IsEmailRegisteredRequest request, CancellationToken cancellationToken)
    {
        return await _userRepository.GetByEmailAsync(request.Email) is not null;
    }
}
