using SeldeLia.DevKit.Authorization.Helpers;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Dtos.Users;

public class SearchUsersInputDto
{
    /// <summary>
    /// Matches name, e-mail or mobile; the other criteria are optional too.
    /// </summary>
    public string? Term { get; set; }
    public DateTime? FromDateTime { get; set; }
    public DateTime? ToDateTime { get; set; }
    public UserFilter? Filter { get; set; }
    public int PageNumber { get; set; } = 1;
    public int RecordsPerPage { get; set; } = 10;
    public SortOrder SortOrder { get; set; }
}
