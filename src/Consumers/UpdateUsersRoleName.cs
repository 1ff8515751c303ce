/*
 * Reacts to a role rename by asking the internal operator service to update operators from the
 * event's old role name to its new one. Both names are passed unchanged, and the update is
 * awaited.
 */
using SeldeLia.DevKit.Authorization.Services.Operators;
using SeldeLia.DevKit.Contracts.IntegrationEvents;
using MediatR;

namespace SeldeLia.DevKit.Authorization.Consumers;

internal class UpdateUsersRoleName : INotificationHandler<RoleNameChanged>
{
    private readonly IInternalOperatorService _operatorService;

    public UpdateUsersRoleName(IInternalOperatorService operatorService)
    {
        _operatorService = operatorService;
    }

    public async Task Handle(RoleNameChanged request, CancellationToken cancellationToken)
    {
        await _operatorService.UpdateOperatorsRoleName(request.OldName, request.NewName);
    }
}
