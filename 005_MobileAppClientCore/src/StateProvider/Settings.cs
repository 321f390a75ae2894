/*
 * Holds the client settings taken from a server settings response, exposed as read-only properties
 * that are set once in the constructor.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using Model;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Model;
using ReactiveUI;

namespace MobileApp.Client.Core.StateProvider
{
	public class Settings
	{
		public IReadOnlyList<OrderOptionMobile> OrderOptions { get; }
		public IReadOnlyList<ClientTaxiTypeModel> TaxiTypes { get; }
		public IReadOnlyList<DispatcherPhoneNumber> DispatcherPhoneNumbers { get; }
		public string CurrencySymbol { get; }
		public double AverageOneKmTravelTime { get; }

		/// <summary>
		/// There is no null check, so a null response throws NullReferenceException. The list
		/// properties refer to the same objects the response holds.
		/// </summary>
		public Settings(ClientSettingsResponse settings)
		{
			OrderOptions = settings.OrderOptions;
			TaxiTypes = settings.TaxiTypes;
			CurrencySymbol = settings.CurrencySymbol;
			DispatcherPhoneNumbers = settings.DispatcherPhoneNumbers;
			AverageOneKmTravelTime = settings.AverageOneKmTravelTime;
		}
	}
}
