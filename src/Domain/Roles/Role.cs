/*
 * A role aggregate whose name must be non-blank and unique. Creating a role and renaming it both
 * set the name first, then run the same policy check against the repository, then record a change
 * event. Because the check reads Name, it must come after the assignment.
 */
using SeldeLia.DevKit.Core.Extensions;
using SeldeLia.DevKit.Domain.Entities;

namespace SeldeLia.DevKit.Authorization.Domain.Roles;

public sealed class Role : AggregateRoot
{
    private Role(IRoleRepository roleRepository, string name)
    {
        Name = name;

        CheckPolicies(roleRepository);
        
        TrackChange("RoleCreated");
    }

    public string Name { get; private set; }

    public static Role Create(IRoleRepository roleRepository, string name)
    {
        return new Role(roleRepository, name);
    }

    public void Update(IRoleRepository roleRepository, string name)
    {
        // An unchanged name returns early, so no repository check and no RoleUpdated event happen
        // for a no-op update.
        if (name == Name)
        {
            return;
        }
        
        Name = name;
        
        CheckPolicies(roleRepository);
        
        TrackChange("RoleUpdated");
    }

    protected override void CheckInvariants()
    {
    }

    private void CheckPolicies(IRoleRepository roleRepository)
    {
        if (Name.IsNullOrEmptyOrWhiteSpace())
        {
            throw RoleExceptions.NameIsRequired();
        }

        // Passing this role's Id lets the repository ignore the role's own stored record, so only
        // another role holding the name counts as a clash.
        if (!roleRepository.NameIsUnique(Id, Name))
        {
            throw RoleExceptions.NameMustBeUnique();
        }
    }
}
