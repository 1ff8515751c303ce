/*
 * Checks that the configured admin is seeded as a confirmed operator who logs in with the
 * configured password. It also checks that calling Start again, after the start inside
 * TestModule's constructor, adds no second operator.
 */
using SeldeLia.DevKit.Authorization.Domain.Users;
using SeldeLia.DevKit.Authorization.Dtos.Account;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Authorization.Services.Operators;

namespace SeldeLia.DevKit.Authorization.Tests;

public class StartTests
{
    [Fact]
    public async Task Start_SeedsTheAdminOnce_WhoLogsInWithTheConfiguredPassword()
    {
        using var module = new TestModule();
        // This is the second start, because TestModule already started the module once in its
        // constructor.
        module.Start();

        var login = await module.Login(TestModule.AdminEmail, TestModule.AdminPassword);

        Assert.True(login.IsSuccess, string.Join(", ", login.Errors));
        Assert.Equal(LoginStatus.Success, login.Value.LoginStatus);
        Assert.Equal(TestModule.AdminEmail, login.Value.User.Email);
        Assert.Equal(UserType.Operator, login.Value.User.Type);
        Assert.True(login.Value.User.Account.EmailConfirmed);
        var operators = await module.Get<IOperatorService>().SearchOperators(new SearchOperatorsInputDto());
        // The admin is still the only operator after both starts.
        Assert.Equal(1, operators.Value.TotalRecords);
    }
}
