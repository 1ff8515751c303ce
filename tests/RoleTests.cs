/*
 * Tests the role service: creating roles with required, unique names, counting the operators that
 * hold each role, and renaming a role so that the new name reaches its holders. Each test runs on
 * a fresh TestModule. Its role store starts empty even though roles are configured, and its seeded
 * admin operator holds the admin role.
 */
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Authorization.Services.Operators;
using SeldeLia.DevKit.Authorization.Services.Roles;
using MongoDB.Bson;

namespace SeldeLia.DevKit.Authorization.Tests;

public class RoleTests
{
    [Fact]
    public async Task CreateRole_NeedsAName_ThatNoOtherRoleHas()
    {
        using var module = new TestModule();
        var roles = module.Get<IRoleService>();

        var created = await roles.CreateRole(new CreateRoleDto { Name = "support" });
        // A name made only of whitespace counts as missing.
        var nameless = await roles.CreateRole(new CreateRoleDto { Name = " " });
        var duplicate = await roles.CreateRole(new CreateRoleDto { Name = "support" });

        Assert.True(created.IsSuccess);
        Assert.Equal(["Role name is required."], nameless.Errors);
        Assert.Equal(["Role name already exists."], duplicate.Errors);
        // Neither failed call stored anything, so only the first role exists.
        Assert.Single((await roles.GetRoles()).Value);
    }

    [Fact]
    public async Task GetRoleAndGetRoles_CountTheOperatorsHoldingEachRole_UnknownIdFails()
    {
        using var module = new TestModule();
        var roles = module.Get<IRoleService>();
        var adminRole = (await roles.CreateRole(new CreateRoleDto { Name = "admin" })).Value.EntityId;
        await roles.CreateRole(new CreateRoleDto { Name = "support" });
        var unknownId = ObjectId.GenerateNewId().ToString();

        var role = (await roles.GetRole(adminRole)).Value;
        var all = (await roles.GetRoles()).Value.ToDictionary(r => r.Name, r => r.UsersCount);

        // The seeded admin operator holds the admin role, so its count is 1 while support has
        // none; UsersCount is a long, hence 1L.
        Assert.Equal((adminRole, "admin", 1L), (role.Id, role.Name, role.UsersCount));
        Assert.Equal(new Dictionary<string, long> { ["admin"] = 1, ["support"] = 0 }, all);
        Assert.Equal([$"Role '{unknownId}' was not found."], (await roles.GetRole(unknownId)).Errors);
    }

    [Fact]
    public async Task UpdateRole_RenamesTheRoleOnItsOperatorsToo()
    {
        using var module = new TestModule();
        var roles = module.Get<IRoleService>();
        var operators = module.Get<IOperatorService>();
        var support = (await roles.CreateRole(new CreateRoleDto { Name = "support" })).Value.EntityId;
        var olga = (await operators.RegisterOperator(new RegisterUserDto
            { Name = "Olga", Email = "olga@example.com", Password = "password1" })).Value.EntityId;
        // "editor" was never created through the role service, yet the final assertion shows the
        // operator keeps it next to the renamed role.
        await operators.UpdateRoles(olga, new UpdateUserRolesDto { Roles = ["support", "editor"] });

        var renamed = await roles.UpdateRole(support, new UpdateRoleDto { Name = "helpdesk" });

        Assert.True(renamed.IsSuccess);
        // The rename leaves the holder count unchanged at 1.
        Assert.Equal(("helpdesk", 1L), ((await roles.GetRole(support)).Value.Name, (await roles.GetRole(support)).Value.UsersCount));
        // The operator's role list shows the new name in the old position.
        Assert.Equal(["helpdesk", "editor"], (await operators.GetOperator(olga)).Value.Roles);
    }

    [Fact]
    public async Task UpdateRole_MayKeepItsOwnName_ButNotTakeAnothersOrNone()
    {
        using var module = new TestModule();
        var roles = module.Get<IRoleService>();
        var support = (await roles.CreateRole(new CreateRoleDto { Name = "support" })).Value.EntityId;
        await roles.CreateRole(new CreateRoleDto { Name = "editor" });

        // Renaming a role to its own current name is allowed, because the uniqueness check ignores
        // the role being updated.
        var same = await roles.UpdateRole(support, new UpdateRoleDto { Name = "support" });
        var taken = await roles.UpdateRole(support, new UpdateRoleDto { Name = "editor" });
        var none = await roles.UpdateRole(support, new UpdateRoleDto { Name = "" });

        Assert.True(same.IsSuccess);
        Assert.Equal(["Role name already exists."], taken.Errors);
        Assert.Equal(["Role name is required."], none.Errors);
        // The failed updates left the name as it was.
        Assert.Equal("support", (await roles.GetRole(support)).Value.Name);
    }
}
