// Stand-in for the framework's contracts between modules: shared DTOs, accessor services and
// integration events (published in process as MediatR notifications).
using MediatR;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Contracts.Dtos
{
    public class SearchOutputDto<T>
    {
        public long TotalRecords { get; set; }
        public IEnumerable<T> Items { get; set; } = [];
    }

    public class GetUserContractDto
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string? Mobile { get; set; }
    }

    public class GetRoleContractDto
    {
        public string SystemName { get; set; } = string.Empty;
        public List<string> Permissions { get; set; } = [];
    }
}

namespace SeldeLia.DevKit.Contracts.Services
{
    public interface IUserAccessorService
    {
        Task<GetUserContractDto> GetUserById(string userId);
        Task<Result<CommandResult>> RegisterUser(string name, string email, string password);
        Task<string> GetEmailByUserId(string userId);
        Task<string?> GetEmailByUserIdIfExists(string userId);
        Task<string?> GetUserIdByEmail(string email);
        Task<string?> GetUserIdByEmailIfExists(string email);
        Task<long> OperatorsCountByRole(string roleName);
    }

    public interface IRoleAccessorService
    {
        Task<List<GetRoleContractDto>> GetRoles();
        Task<List<string>> GetAllRolesName();
        Task<List<string>> GetRolePermissions(IEnumerable<string> roleNames);
    }

    public interface IPermissionAccessorService
    {
        Task<List<string>> GetAllPermissionsName();
    }
}

namespace SeldeLia.DevKit.Contracts.IntegrationEvents
{
    public record UserRegistered(string UserId, string Email, string Name) : INotification;

    public record RoleNameChanged(string OldName, string NewName) : INotification;
}
