/*
 * MongoDB role repository. It gets the generic aggregate operations from the base class over the
 * Roles collection, and queries that same collection for name lookups by exact match on Name.
 */
using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Infrastructure.Database;
using MongoDB.Driver;

namespace SeldeLia.DevKit.Authorization.Infrastructure;

internal class RoleRepository(AuthorizationDbContext dbContext)
    : MongoDbBaseAggregateRepository<Role>(dbContext.Roles), IRoleRepository
{
    private readonly IMongoCollection<Role> _roles = dbContext.Roles;

    public bool NameIsUnique(string roleId, string name)
    {
        var role = _roles.Find(e => e.Name == name).FirstOrDefault();
        // The name counts as unique when no role has it, or when the first match is the role being
        // checked. For example, renaming role A to its current name passes, while taking role B's
        // name fails.
        return role is null || role.Id == roleId;
    }

    public async Task<Role?> GetByNameAsync(string roleName)
    {
        return await _roles.Find(e => e.Name == roleName).FirstOrDefaultAsync();
    }
}
