namespace MobileApp.Client.Model.Server.Base
{
	/// <summary>
	/// A request payload, tagged with its operation.
	/// </summary>
	public interface IRequest : IOperation
	{
	}

	/// <summary>
	/// A request whose reply is TResponse.
	/// </summary>
	public interface IRequest<TResponse> : IRequest
	{
	}
}
