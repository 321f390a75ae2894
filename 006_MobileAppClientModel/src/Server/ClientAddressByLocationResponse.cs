/*
 * Answer to ClientAddressByLocationRequest; it adds no fields of its own, so its content is
 * whatever ClientMapObject declares, tagged with the same operation as the request.
 */
using System.Runtime.Serialization;
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientAddressByLocationResponse : ClientMapObject, IResponse<ClientAddressByLocationRequest>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.GetAddressByLocation; } }
	}
}
