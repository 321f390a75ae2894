namespace MobileApp.Client.Model.Server.Base
{
	/// <summary>
	/// A reply or server event payload, tagged with its operation.
	/// </summary>
	public interface IResponse : IOperation
	{
	}

	/// <summary>
	/// A reply to TRequest.
	/// </summary>
	public interface IResponse<TRequest> : IResponse
	{
	}
}
