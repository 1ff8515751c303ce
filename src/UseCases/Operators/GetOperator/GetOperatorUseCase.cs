/*
 * Loads one user by id, rejects it unless it is an operator, maps it to a GetOperatorDto and fills
 * in roles and permissions. The operator whose email equals the configured admin user's email gets
 * every role name and every permission name from the accessor services. Any other operator keeps
 * the mapped roles and gets the permissions those roles grant.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Authorization.Infrastructure;
using SeldeLia.DevKit.Contracts.Services;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.GetOperator;

internal class GetOperatorUseCase : BaseQueryHandler, IRequestHandler<GetOperatorRequest, GetOperatorDto>
{
    /// <summary>
    /// Supplies the admin user's email, which selects the full-access branch in Handle.
    /// </summary>
    private readonly AuthorizationSettings _authorizationSettings;
    private readonly IPermissionAccessorService _permissionAccessorService;
    private readonly IRoleAccessorService _roleAccessorService;
    private readonly IUserRepository _userRepository;

    public GetOperatorUseCase(IMapper mapper, IUserRepository userRepository, ILogger<GetOperatorUseCase> logger,
        IRoleAccessorService roleAccessorService, IPermissionAccessorService permissionAccessorService,
        AuthorizationSettings authorizationSettings) : base(mapper, logger)
    {
        _userRepository = userRepository;
        _roleAccessorService = roleAccessorService;
        _permissionAccessorService = permissionAccessorService;
        _authorizationSettings = authorizationSettings;
    }

    public async Task<GetOperatorDto> Handle(GetOperatorRequest request,
        CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByIdAsync(request.Id);
        // A missing user and a user of another type both raise OperatorNotFound, so callers cannot
        // tell the two cases apart.
        if (user is null || user.Type != UserType.Operator)
        {
            throw AuthorizationExceptions.OperatorNotFound(request.Id);
        }

        var operatorDto = _mapper.Map<GetOperatorDto>(user);

        // String equality here is ordinal and case-sensitive, so an email that differs only in
        // letter case takes the else branch.
        if (user.Email == _authorizationSettings.AdminUser.Email)
        {
            operatorDto.Roles = await _roleAccessorService.GetAllRolesName();
            operatorDto.Permissions = await _permissionAccessorService.GetAllPermissionsName();
        }
        else
        {
            // Permissions come from the domain user's role list, not from the mapped DTO.
            operatorDto.Permissions = await _roleAccessorService.GetRolePermissions(user.Roles);
        }

        return operatorDto;
    }
}
