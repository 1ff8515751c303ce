using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Dtos.Operators;

public class SearchOperatorsInputDto
{
    public string? RoleName { get; set; }
    public string? Term { get; set; }
    public DateTime? FromDateTime { get; set; }
    public DateTime? ToDateTime { get; set; }
    /// <summary>
    /// Pages are 1-based; the repository skips (PageNumber - 1) * RecordsPerPage records.
    /// </summary>
    public int PageNumber { get; set; } = 1;
    public int RecordsPerPage { get; set; } = 10;
    public SortOrder SortOrder { get; set; }
}
