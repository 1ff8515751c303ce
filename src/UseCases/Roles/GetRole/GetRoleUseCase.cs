using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using SeldeLia.DevKit.Authorization.Exceptions;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.GetRole;

/// <summary>
/// Returns a role with the number of operators holding its name; ordinary users are not counted.
/// </summary>
internal class GetRoleUseCase : BaseQueryHandler, IRequestHandler<GetRoleRequest, GetRoleDto>
{
    private readonly IRoleRepository _roleRepository;
    private readonly IUserRepository _userRepository;

    public GetRoleUseCase(IMapper mapper, IRoleRepository roleRepository, IUserRepository userRepository,
        ILogger<GetRoleUseCase> logger) : base(mapper, logger)
    {
        _roleRepository = roleRepository;
        _userRepository = userRepository;
    }

    public async Task<GetRoleDto> Handle(GetRoleRequest request, CancellationToken cancellationToken)
    {
        var role = await _roleRepository.GetByIdAsync(request.Id);
        if (role is null)
        {
            // An unknown id throws a not-found error rather than returning null.
            throw AuthorizationExceptions.RoleNotFound(request.Id);
        }

        var roleDto = _mapper.Map<GetRoleDto>(role);
        // The count is not stored on the role; it is the number of operators holding its name.
        roleDto.UsersCount = await _userRepository.CountByRoleAsync(role.Name);

        return roleDto;
    }
}
