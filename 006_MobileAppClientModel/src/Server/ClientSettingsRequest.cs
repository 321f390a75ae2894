/*
 * Fetches client settings: the request has no data members and so serializes empty, while the
 * response returns taxi types, order options, dispatcher phone numbers, a currency symbol and an
 * average travel time for one kilometre.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Model;
using MobileApp.Client.Model.Server.Base;
using MobileApp.Model;

namespace MobileApp.Client.Model.Server
{
	[DataContract]
	public class ClientSettingsRequest : IRequest<ClientSettingsResponse>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.GetSettings; } }
	}

	/// <summary>
	/// No member is required: an absent list arrives null and an absent "AT" arrives as 0.
	/// </summary>
	[DataContract]
	public class ClientSettingsResponse : IResponse<ClientSettingsRequest>
	{
		ClientOperation IOperation.Operation { get { return ClientOperation.GetSettings; } }

		[DataMember(Name = "TT")]
		public List<ClientTaxiTypeModel> TaxiTypes { get; set; }

		[DataMember(Name = "OOM")]
		public List<OrderOptionMobile> OrderOptions { get; set; }

		[DataMember(Name = "DPN")]
		public List<DispatcherPhoneNumber> DispatcherPhoneNumbers { get; set; }

		[DataMember(Name = "CS")]
		public string CurrencySymbol { get; set; }

		[DataMember(Name = "AT")]
		public double AverageOneKmTravelTime { get; set; }
	}
}
