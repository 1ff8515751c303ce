/*
 * Runs a user search as two repository calls over users of type UserType.User. One call fetches
 * the requested page in the requested sort order. The other counts the matches for the same term,
 * dates and filter without paging. The output pairs that page of items with the total a caller
 * needs to work out how many pages there are.
 */
using AutoMapper;
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Contracts.Dtos;
using MediatR;
using Microsoft.Extensions.Logging;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.SearchUsers;

internal class SearchUsersUseCase : BaseQueryHandler,
    IRequestHandler<SearchUsersRequest, SearchOutputDto<GetUserDto>>
{
    private readonly IUserRepository _userRepository;

    public SearchUsersUseCase(IUserRepository userRepository, IMapper mapper, ILogger<SearchUsersUseCase> logger)
        : base(mapper, logger)
    {
        _userRepository = userRepository;
    }

    /// <summary>
    /// Returns one page of users together with the total count for the same criteria.
    /// </summary>
    public async Task<SearchOutputDto<GetUserDto>> Handle(SearchUsersRequest request,
        CancellationToken cancellationToken)
    {
        // roleName is null here, and the count call below passes neither a role nor page or sort
        // values. Both calls therefore share only the term, the date bounds and the filter.
        var users = await _userRepository.SearchAsync(UserType.User,
            roleName: null, term: request.Term,
            pageNumber: request.PageNumber, recordsPerPage: request.RecordsPerPage,
            sortOrder: request.SortOrder,
            fromDateTime: request.FromDateTime, toDateTime: request.ToDateTime,
            userFilter: request.Filter);

        var totalRecords = await _userRepository.CountAsync(UserType.User,
            term: request.Term, fromDateTime: request.FromDateTime, toDateTime: request.ToDateTime,
            userFilter: request.Filter);

        // TotalRecords comes from the count and Items from the fetched page, so TotalRecords can
        // exceed the number of items returned.
        return new SearchOutputDto<GetUserDto>
        {
            TotalRecords = totalRecords,
            Items = _mapper.Map<IEnumerable<GetUserDto>>(users)
        };
    }
}
