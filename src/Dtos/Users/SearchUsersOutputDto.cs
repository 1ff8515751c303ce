/*
 * Holds a record total and a list of users; the constructor starts Users as an empty list, not
 * null.
 */
namespace SeldeLia.DevKit.Authorization.Dtos.Users;

public class SearchUsersOutputDto
{
    public SearchUsersOutputDto()
    {
        Users = new List<GetUserDto>();
    }
    public int TotalRecords { get; set; }
    public IEnumerable<GetUserDto> Users { get; set; }
}
