/*
 * Searches operators and adds roles and permissions to each result. Handle makes two repository
 * calls with the same filters. SearchAsync also receives the page number, page size and sort
 * order, while CountAsync receives none of them. Each mapped DTO is then filled in as in
 * GetOperatorUseCase: the configured admin email gets all role and permission names, and every
 * other operator gets the permissions of its roles.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Authorization.Infrastructure;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Contracts.Services;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.SearchOperators;

internal class SearchOperatorsUseCase : BaseQueryHandler,
    IRequestHandler<SearchOperatorsRequest, SearchOutputDto<GetOperatorDto>>
{
    private readonly AuthorizationSettings _authorizationSettings;
    private readonly IPermissionAccessorService _permissionAccessorService;
    private readonly IRoleAccessorService _roleAccessorService;
    private readonly IUserRepository _userRepository;

    public SearchOperatorsUseCase(IUserRepository userRepository, IMapper mapper,
        ILogger<SearchOperatorsUseCase> logger, IRoleAccessorService roleAccessorService,
        IPermissionAccessorService permissionAccessorService, AuthorizationSettings authorizationSettings) : base(
        mapper,
        logger)
    {
        _userRepository = userRepository;
        _roleAccessorService = roleAccessorService;
        _permissionAccessorService = permissionAccessorService;
        _authorizationSettings = authorizationSettings;
    }

    public async Task<SearchOutputDto<GetOperatorDto>> Handle(SearchOperatorsRequest request,
        CancellationToken cancellationToken)
    {
        var users = await _userRepository.SearchAsync(UserType.Operator,
            roleName: request.RoleName, term: request.Term,
            pageNumber: request.PageNumber, recordsPerPage: request.RecordsPerPage,
            sortOrder: request.SortOrder,
            fromDateTime: request.FromDateTime, toDateTime: request.ToDateTime);

        // Paging and sort arguments are left out of the count, so TotalRecords is not limited to
        // the page returned in Items.
        var totalRecords = await _userRepository.CountAsync(UserType.Operator,
            roleName: request.RoleName, term: request.Term, fromDateTime: request.FromDateTime,
            toDateTime: request.ToDateTime);

        var operatorsDto = _mapper.Map<IEnumerable<GetOperatorDto>>(users);

        // The admin check and the permission lookup run once per item, so each non-admin operator
        // costs one GetRolePermissions call and each admin match costs two accessor calls.
        foreach (var user in operatorsDto)
        {
            if (user.Email == _authorizationSettings.AdminUser.Email)
            {
                user.Roles = await _roleAccessorService.GetAllRolesName();
                user.Permissions = await _permissionAccessorService.GetAllPermissionsName();
            }
            else
            {
                // Unlike GetOperatorUseCase, permissions here come from the DTO's Roles as mapped,
                // not from the domain user.
                user.Permissions = await _roleAccessorService.GetRolePermissions(user.Roles);
            }
        }

        return new SearchOutputDto<GetOperatorDto>
        {
            TotalRecords = totalRecords,
            Items = operatorsDto
        };
    }
}
