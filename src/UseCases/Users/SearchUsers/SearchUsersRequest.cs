/*
 * Carries the criteria of a user search to its handler as read-only values set once in the
 * constructor. These are an optional term, a page number and page size, a sort order, optional
 * date bounds and an optional filter.
 */
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Helpers;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Users.SearchUsers;

/// <summary>
/// Paged, filtered search over ordinary users; term, date bounds and filter are optional.
/// </summary>
internal class SearchUsersRequest : BaseQuery<SearchOutputDto<GetUserDto>>
{
    /// <summary>
    /// Nothing is checked here, so the page number and page size reach the repository exactly as
    /// the caller gives them.
    /// </summary>
    public SearchUsersRequest(string? term, int pageNumber, int recordsPerPage, SortOrder sortOrder,
        DateTime? fromDateTime, DateTime? toDateTime, UserFilter? filter, QueryOptions? options = null)
        : base(options)
    {
        Term = term;
        PageNumber = pageNumber;
        RecordsPerPage = recordsPerPage;
        SortOrder = sortOrder;
        FromDateTime = fromDateTime;
        ToDateTime = toDateTime;
        Filter = filter;
    }

    public SortOrder SortOrder { get; }

    public string? Term { get; }

    public int RecordsPerPage { get; }

    public int PageNumber { get; }

    public DateTime? FromDateTime { get; }

    public DateTime? ToDateTime { get; }

    public UserFilter? Filter { get; }
}
