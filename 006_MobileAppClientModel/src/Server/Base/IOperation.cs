/*
 * Lets any request or response payload report which ClientOperation it belongs to without reading
 * its fields.
 */
namespace MobileApp.Client.Model.Server.Base
{
	public interface IOperation
	{
		ClientOperation Operation { get; }
	}
}
