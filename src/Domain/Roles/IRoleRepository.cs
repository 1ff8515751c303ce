/*
 * Adds to the base aggregate repository a lookup of a role by name and a check that a name is
 * unique.
 */
using SeldeLia.DevKit.Domain.Services;

namespace SeldeLia.DevKit.Authorization.Domain.Roles;

public interface IRoleRepository : IBaseAggregateRepository<Role>
{
    Task<Role?> GetByNameAsync(string roleName);
    
    bool NameIsUnique(string id, string name);
}
