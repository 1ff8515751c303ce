/*
 * Query for one page of operators, filtered by an optional role name, search term and date range
 * and ordered by SortOrder; SearchOperatorsUseCase answers it with a SearchOutputDto of
 * GetOperatorDto.
 */
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.SearchOperators;

internal class
    SearchOperatorsRequest : BaseQuery<SearchOutputDto<GetOperatorDto>>
{
    public SearchOperatorsRequest(string? roleName, string? term, int pageNumber, int recordsPerPage,
        SortOrder sortOrder,
        DateTime? fromDateTime, DateTime? toDateTime, QueryOptions? options = null) : base(options)
    {
        RoleName = roleName;
        Term = term;
        RecordsPerPage = recordsPerPage;
        PageNumber = pageNumber;
        SortOrder = sortOrder;
        FromDateTime = fromDateTime;
        ToDateTime = toDateTime;
    }

    public SortOrder SortOrder { get; }

    public string? RoleName { get; }

    public string? Term { get; }

    /// <summary>
    /// PageNumber and RecordsPerPage are not range-checked here; they go to the repository's search
    /// unchanged.
    /// </summary>
    public int RecordsPerPage { get; }

    public int PageNumber { get; }

    public DateTime? FromDateTime { get; }

    public DateTime? ToDateTime { get; }
}
