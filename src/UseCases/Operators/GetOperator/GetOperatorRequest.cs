/*
 * Query carrying the id of one operator to fetch; GetOperatorUseCase answers it with a
 * GetOperatorDto and passes the options to the base.
 */
using SeldeLia.DevKit.Application.Queries;
using SeldeLia.DevKit.Authorization.Dtos.Operators;
using SeldeLia.DevKit.Core.Helpers;

namespace SeldeLia.DevKit.Authorization.UseCases.Operators.GetOperator;

internal class GetOperatorRequest : BaseQuery<GetOperatorDto>
{
    public GetOperatorRequest(string id, QueryOptions? options = null) : base(options)
    {
        Id = id;
    }

    public string Id { get; }
}
