using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Roles.GetRoles;

internal class GetRolesUseCase : BaseQueryHandler, IRequestHandler<GetRolesRequest, IEnumerable<GetRoleDto>>
{
    private readonly IRoleRepository _roleRepository;
    private readonly IUserRepository _userRepository;

    public GetRolesUseCase(IMapper mapper, IRoleRepository roleRepository, IUserRepository userRepository,
        ILogger<GetRolesUseCase> logger) : base(mapper, logger)
    {
        _roleRepository = roleRepository;
        _userRepository = userRepository;
    }

    public async Task<IEnumerable<GetRoleDto>> Handle(GetRolesRequest request, CancellationToken cancellationToken)
    {
        var rolesDto = _mapper.Map<List<GetRoleDto>>(await _roleRepository.GetAllAsync());

        // One count query per role, run one after another: n roles make n + 1 database round
        // trips.
        foreach (var roleDto in rolesDto)
        {
            // Counted by name, so only operators holding the exact current name are included.
            roleDto.UsersCount = await _userRepository.CountByRoleAsync(roleDto.Name);
        }

        return rolesDto;
    }
}
