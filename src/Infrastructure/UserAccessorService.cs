/*
 * Answers user lookups for other modules through IUserAccessorService, reading users from the
 * repository and turning them into contract DTOs or single fields. Registration goes to the user
 * service, and counting by role goes to the repository. A missing user is reported in one of three
 * ways: null from GetUserById, an exception from the plain lookups, and an empty string from the
 * IfExists variants.
 */
using AutoMapper;
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Exceptions;
using SeldeLia.DevKit.Authorization.Services.Users;
using SeldeLia.DevKit.Contracts.Dtos;
using SeldeLia.DevKit.Contracts.Services;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.Infrastructure
{
    internal class UserAccessorService : IUserAccessorService
    {
        private readonly IUserRepository _userRepository;
        private readonly IUserService _userService;
        private readonly IMapper _mapper;

        public UserAccessorService(
            IUserRepository userRepository, 
            IUserService userService, 
            IMapper mapper)
        {
            _userRepository = userRepository;
            _userService = userService;
            _mapper = mapper;
        }
        public async Task<GetUserContractDto> GetUserById(string userId)
        {
            var user = await _userRepository.GetByIdAsync(userId);

            if (user == null)
            {
                return null;
            }

            // The repository user is converted with the User to GetUserContractDto map from the
            // mapping profile.
            return _mapper.Map<GetUserContractDto>(user);
        }

        public async Task<Result<CommandResult>> RegisterUser(string name, string email, string password)
        {
            // The arguments are packed into a RegisterUserDto, and the user service's Result comes
            // back unchanged, failures included.
            var dto = new RegisterUserDto
            {
                Name = name,
                Email = email,
                Password= password
            };
            return await _userService.RegisterUser(dto);
        }

        public async Task<string> GetEmailByUserId(string userId)
        {
            var user = await _userRepository.GetByIdAsync(userId);

            if (user == null)
            {
                throw AuthorizationExceptions.UserNotFound(userId);
            }

            return user.Email;
        }

        /// <summary>
        /// Unlike GetEmailByUserId, a blank or whitespace id or an unknown user yields an empty
        /// string rather than null, and no lookup runs for a blank id.
        /// </summary>
        public async Task<string?> GetEmailByUserIdIfExists(string userId)
        {
            if (string.IsNullOrWhiteSpace(userId))
            {
                return string.Empty;
            }

            var user = await _userRepository.GetByIdAsync(userId);

            if (user == null)
            {
                return string.Empty;
            }

            return user.Email;
        }

        public async Task<string?> GetUserIdByEmail(string email)
        {
            var user = await _userRepository.GetByEmailAsync(email);

            if (user == null)
            {
                // The email goes where the id goes in GetEmailByUserId, so the exception names
                // whatever value was searched for.
                throw AuthorizationExceptions.UserNotFound(email);
            }

            return user.Id;
        }

        public async Task<string?> GetUserIdByEmailIfExists(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return string.Empty;
            }

            var user = await _userRepository.GetByEmailAsync(email);

            if (user == null)
            {
                return String.Empty;
            }

            return user.Id;
        }

        public async Task<long> OperatorsCountByRole(string roleName)
        {
            return await _userRepository.CountByRoleAsync(roleName);
        }
    }
}
