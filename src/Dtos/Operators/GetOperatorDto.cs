using SeldeLia.DevKit.Application.Dtos;

namespace SeldeLia.DevKit.Authorization.Dtos.Operators;

public class GetOperatorDto : GetEntityDto
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string Mobile { get; set; }
    public List<string> Roles { get; set; }

    /// <summary>
    /// Not stored: worked out from the roles when the operator is read.
    /// </summary>
    public List<string> Permissions { get; set; }
}
