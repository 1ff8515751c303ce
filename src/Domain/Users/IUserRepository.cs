using SeldeLia.DevKit.Authorization.Helpers;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Domain.Services;

namespace SeldeLia.DevKit.Authorization.Domain.Users;

public interface IUserRepository : IBaseAggregateRepository<User>
{
    Task<User?> GetByEmailAsync(string email);

    Task<User?> GetByMobileAsync(string mobile);

    /// <summary>
    /// The user that holds the one-time code with this id.
    /// </summary>
    Task<User?> GetByOtpIdAsync(string otpId);

    Task<List<User>> GetByRoleName(string roleName);

    /// <summary>
    /// One page of the users of the given type, sorted by creation time. Every criterion other than
    /// the type is optional.
    /// </summary>
    Task<List<User>> SearchAsync(UserType userType, string? roleName, string? term, int pageNumber,
        int recordsPerPage, SortOrder sortOrder, DateTime? fromDateTime, DateTime? toDateTime,
        UserFilter? userFilter = null);

    /// <summary>
    /// Counts what SearchAsync finds with the same criteria, over every page.
    /// </summary>
    Task<long> CountAsync(UserType userType, string? roleName = null, string? term = null,
        DateTime? fromDateTime = null, DateTime? toDateTime = null, UserFilter? userFilter = null);

    /// <summary>
    /// The number of operators that hold the role.
    /// </summary>
    Task<long> CountByRoleAsync(string roleName);

    /// <summary>
    /// The id lets a user keep its own current e-mail when it is checked again.
    /// </summary>
    bool EmailIsUnique(string id, string email);

    bool MobileIsUnique(string id, string mobile);
}
