using System.Text.RegularExpressions;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Helpers;
using SeldeLia.DevKit.Core.Helpers;
using SeldeLia.DevKit.Infrastructure.Database;
using MongoDB.Bson;
using MongoDB.Driver;

namespace SeldeLia.DevKit.Authorization.Infrastructure;

/// <summary>
/// Mongo store of users; the custom queries read the Users collection directly, beside the base
/// repository's methods.
/// </summary>
internal class UserRepository(AuthorizationDbContext dbContext)
    : MongoDbBaseAggregateRepository<User>(dbContext.Users), IUserRepository
{
    private readonly IMongoCollection<User> _users = dbContext.Users;

    public async Task<User?> GetByEmailAsync(string email)
    {
        // Exact match on the stored address; if several users share it, the first hit is returned.
        return await _users.Find(u => u.Email == email).FirstOrDefaultAsync();
    }

    public async Task<User?> GetByMobileAsync(string mobile)
    {
        return await _users.Find(u => u.Mobile == mobile).FirstOrDefaultAsync();
    }

    public async Task<User?> GetByOtpIdAsync(string otpId)
    {
        // Code ids are stored as ObjectIds, so any other text matches no code.
        if (!ObjectId.TryParse(otpId, out _))
        {
            return null;
        }

        return await _users.Find(u => u.Otps.Any(o => o.Id == otpId)).FirstOrDefaultAsync();
    }

    public async Task<List<User>> GetByRoleName(string roleName)
    {
        // Returns operators and ordinary users alike; no type filter is applied.
        return await _users.Find(u => u.Roles.Contains(roleName)).ToListAsync();
    }

    public async Task<List<User>> SearchAsync(UserType userType, string? roleName, string? term, int pageNumber,
        int recordsPerPage, SortOrder sortOrder, DateTime? fromDateTime, DateTime? toDateTime,
        UserFilter? userFilter = null)
    {
        var sort = sortOrder == SortOrder.Ascending
            ? Builders<User>.Sort.Ascending(u => u.CreationTime)
            : Builders<User>.Sort.Descending(u => u.CreationTime);

        // Page 1 skips nothing; page 3 at 10 per page skips 20. The filter is the one CountAsync
        // builds from the same arguments.
        return await _users.Find(SearchFilter(userType, roleName, term, fromDateTime, toDateTime, userFilter))
            .Sort(sort)
            .Skip((pageNumber - 1) * recordsPerPage)
            .Limit(recordsPerPage)
            .ToListAsync();
    }

    public async Task<long> CountAsync(UserType userType, string? roleName = null, string? term = null,
        DateTime? fromDateTime = null, DateTime? toDateTime = null, UserFilter? userFilter = null)
    {
        return await _users.CountDocumentsAsync(
            SearchFilter(userType, roleName, term, fromDateTime, toDateTime, userFilter));
    }

    public async Task<long> CountByRoleAsync(string roleName)
    {
        // Counts operators only, unlike GetByRoleName.
        return await _users.CountDocumentsAsync(u => u.Type == UserType.Operator && u.Roles.Contains(roleName));
    }

    public bool EmailIsUnique(string id, string email)
    {
        // A match owned by the given id counts as unique, so saving a user's own address passes.
        var user = _users.Find(u => u.Email == email).FirstOrDefault();
        return user is null || user.Id == id;
    }

    public bool MobileIsUnique(string id, string mobile)
    {
        // Same rule as EmailIsUnique, applied to the mobile number.
        var user = _users.Find(u => u.Mobile == mobile).FirstOrDefault();
        return user is null || user.Id == id;
    }

    private static FilterDefinition<User> SearchFilter(UserType userType, string? roleName, string? term,
        DateTime? fromDateTime, DateTime? toDateTime, UserFilter? userFilter)
    {
        var builder = Builders<User>.Filter;
        var filter = builder.Eq(u => u.Type, userType);

        // A blank or whitespace role or term and missing date bounds add no condition.
        if (!string.IsNullOrWhiteSpace(roleName))
        {
            filter &= builder.AnyEq(u => u.Roles, roleName);
        }

        if (!string.IsNullOrWhiteSpace(term))
        {
            // The term is matched literally anywhere in the field, ignoring case.
            var pattern = new BsonRegularExpression(Regex.Escape(term), "i");
            // The term may match the name, the e-mail or the mobile; this OR group is ANDed with
            // the rest.
            filter &= builder.Regex(u => u.Name, pattern)
                      | builder.Regex(u => u.Email, pattern)
                      | builder.Regex(u => u.Mobile, pattern);
        }

        // Both date bounds are inclusive.
        if (fromDateTime.HasValue)
        {
            filter &= builder.Gte(u => u.CreationTime, fromDateTime.Value);
        }

        if (toDateTime.HasValue)
        {
            filter &= builder.Lte(u => u.CreationTime, toDateTime.Value);
        }

        // A null or any other filter value adds the empty filter, which leaves the result
        // unchanged.
        filter &= userFilter switch
        {
            UserFilter.Banned => builder.Eq(u => u.Account.IsBanned, true),
            UserFilter.EnabledTwoFactor => builder.Eq(u => u.Account.TwoFactorEnabled, true),
            UserFilter.ConfirmedEmail => builder.Eq(u => u.Account.EmailConfirmed, true),
            UserFilter.ConfirmedMobile => builder.Eq(u => u.Account.MobileConfirmed, true),
            _ => builder.Empty
        };

        return filter;
    }
}
