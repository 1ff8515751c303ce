/*
 * Registers the AutoMapper maps from domain users, accounts, one-time passwords and roles to their
 * DTOs, matching members by name unless a rule below overrides them.
 */
using AutoMapper;
using SeldeLia.DevKit.Authorization.Domain.Roles;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Authorization.Dtos.Otps;
using SeldeLia.DevKit.Authorization.Dtos.Roles;
using SeldeLia.DevKit.Authorization.Dtos.Users;
using SeldeLia.DevKit.Contracts.Dtos;

namespace SeldeLia.DevKit.Authorization.Infrastructure
{
    internal class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<User, GetUserDto>();
            CreateMap<User, GetUserContractDto>();
            CreateMap<User, GetOperatorDto>();
            // IsLockedOut comes from calling IsLocked() on the account, and LastLoginTime is
            // passed through ToLocalTime, so the DTO carries the time in the host's local zone.
            CreateMap<Account, GetAccountDto>()
                .ForMember(dest => dest.IsLockedOut,
                    opt => opt.MapFrom(src => src.IsLocked()))
                .ForMember(dest => dest.LastLoginTime, 
                    opt => opt.MapFrom(src => src.LastLoginTime.ToLocalTime()));
            CreateMap<Otp, GetOtpDto>();
            CreateMap<Role, GetRoleDto>();
        }
    }
}
