/*
 * Drives address selection. Typed text sets MapObject at once and starts a search 500 ms later. A
 * picked result loads its map object and, for a street, the street's buildings, and a device
 * location can be resolved to an address too. SetAddress messages prefill the view. Go sends
 * MapObject on the UserAddress channel and Close sends null. Every server call goes through
 * Request, which counts the calls still running so that IsSearchInProgress shows whether any is in
 * flight.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Windows.Input;
using MobileApp.Client.Core.Extensions;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.StateProvider;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Model;
using Model;
using ReactiveUI;
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace MobileApp.Client.Core.ViewModels
{
	public class SetAddressViewModel : BaseViewModel
	{

		private ClientMapObject _mapObject;
		private bool _isSupplyPoint;
		private bool _isSearchInProgress = false;
		/// <summary>
		/// Number of Request calls started but not yet finished.
		/// </summary>
		private int _inProgressCount = 0;

		private readonly IServerProxy _serverProxy;

		private CancellationTokenSource _searchAddressCancellationToken;
		public ICommand SearchAddressByQuery { get; }
		public ICommand GoCommand { get; set; }
		public ICommand CloseCommand { get; set; }

		public ClientMapObject MapObject
		{
			get { return _mapObject; }
			private set { this.RaiseAndSetIfChanged(ref _mapObject, value); }
		}

		public ReactiveList<MapObjectName> SearchAddressResult { get; } = new ReactiveList<MapObjectName>();

		public bool IsSupplyPoint
		{
			get { return _isSupplyPoint; }
			private set { this.RaiseAndSetIfChanged(ref _isSupplyPoint, value); }
		}

		public bool IsSearchInProgress
		{
			get => _isSearchInProgress;
			private set => this.RaiseAndSetIfChanged(ref _isSearchInProgress, value);
		}

		public SetAddressViewModel(IServerProxy serverProxy,
			ISetAddressStateProvider setAddressStateProvider)
		{
			_serverProxy = serverProxy;

			IDisposable searchDisposable = null;
			// Debounce: each call disposes the pending timer, so only a query followed by 500 ms
			// without new input is searched. Take(1) makes the timer fire a single time.
			SearchAddressByQuery = ReactiveCommand.Create<string>(query =>
			{
				searchDisposable?.Dispose();
				searchDisposable = Observable
					.Interval(TimeSpan.FromMilliseconds(500))
					.ObserveOn(SynchronizationContext.Current)
					.Take(1)
					.Subscribe(_ => SearchAddress(query));

				SetMapObject(query);
			});

			// Sends whatever MapObject holds, which may be only the typed text.
			GoCommand = ReactiveCommand.Create(() => setAddressStateProvider.UserAddress.Send(MapObject));
			CloseCommand = ReactiveCommand.Create(() => setAddressStateProvider.UserAddress.Send(null));

			setAddressStateProvider.SetAddress.ListenIncludeLatest(this, arg =>
			{
				if(arg == null)
					return;

				// Item2 is the supply-point flag.
				SetAddressToMapObject(arg.Item1, arg.Item2);
			});
		}

		/// <summary>
		/// The decrement can go below zero when Clear reset the count during a call. For example,
		/// with one call running, Clear sets 0 and the completion gives -1, which is clamped to 0
		/// with the flag false.
		/// </summary>
		private async Task<T> Request<T>(Func<IServerProxy, Task<T>> func)
		{
			IsSearchInProgress = Interlocked.Increment(ref _inProgressCount) > 0;
			var res = await func(_serverProxy);
			IsSearchInProgress = Interlocked.Decrement(ref _inProgressCount) != 0;
			if(_inProgressCount < 0)
			{
				_inProgressCount = 0;
				IsSearchInProgress = false;
			}
			return res;
		}

		/// <summary>
		/// Returns true only for a street whose buildings were put into SearchAddressResult.
		/// </summary>
		public async Task<bool> LoadMapObjectBySelected(MapObjectName mapObj)
		{
			await SetPointToMapObject(mapObj);

			return mapObj.PointType.IsStreet() && await LoadBuildingsForStreet(mapObj).ConfigureAwait(true);
		}

		public async void SetPointByLocation(double latitude, double longitude)
		{   
			// AddressByLocation takes longitude first. The current supply flag is kept.
			var res = await Request(a => a.AddressByLocation(longitude, latitude));
			if(res.HasError)
				return;
			var response = res.Result;
			if(response == null || res.HasError)
				return;

			SetAddressToMapObject(response, IsSupplyPoint);
		}

		/// <summary>
		/// Cancels the previous search's token before starting a new one. An empty query clears the
		/// results without a request.
		/// </summary>
		private async void SearchAddress(string query)
		{
			_searchAddressCancellationToken?.Cancel();
			_searchAddressCancellationToken = new CancellationTokenSource();
			if(string.IsNullOrEmpty(query))
			{
				SearchAddressResult.Clear();
				return;
			}
			var res = await Request(a => a.SearchAddress(query, _searchAddressCancellationToken.Token));
			if(res.HasError)
				return;
			if(res.Result?.MapObjects == null)
				return;
			UpdateSearchAddressResult(res.Result.MapObjects);
		}

		private async Task<bool> LoadBuildingsForStreet(MapObjectName mapObject)
		{
			if(!mapObject.PointType.IsStreet())
				return false;

			if(await LoadBuildingsForStreet(mapObject.Id))
				return true;

			// With no buildings, the street's map object is fetched again.
			await SetPointToMapObject(mapObject);
			return false;
		}

		/// <summary>
		/// An empty building list clears the results. An error or a null list leaves them as they
		/// were.
		/// </summary>
		private async Task<bool> LoadBuildingsForStreet(int streetId)
		{
			var res = await Request(a => a.BuildingsForStreet(streetId));
			if(res.HasError)
				return false;

			var response = res.Result;
			if(response?.Buildings == null)
				return false;

			if(response.Buildings.Count > 0)
			{
             	UpdateSearchAddressResult(response.Buildings);
				return true;
			}

			UpdateSearchAddressResult(new List<MapObjectName>());
			return false;
		}
		
		private void UpdateSearchAddressResult(IEnumerable<MapObjectName> mapObjects)
		{
			// Batches the clear and the add so observers do not get one notification per item.
			using(SearchAddressResult.SuppressChangeNotifications())
			{
				SearchAddressResult.Clear();
				SearchAddressResult.AddRange(mapObjects);
			}
		}

		private async Task SetPointToMapObject(MapObjectName mapObj)
		{
			var res = await Request(a => a.GetMapObject(mapObj.Id, mapObj.PointType));
			if(res.HasError)
				return;
			SetMapObject(res.Result);
		}

		private async void SetAddressToMapObject(ClientMapObject mapObject, bool isSupplyPoint)
		{
			// The supply flag is set even when mapObject is null. Buildings list their street's
			// buildings, object, street and user-address types show one entry, and other types
			// leave the results alone.
			IsSupplyPoint = isSupplyPoint;
			if(mapObject == null)
				return;

			SetMapObject(mapObject);

			if(mapObject.PointType.IsBuilding())
			{
				await LoadBuildingsForStreet(mapObject.Building.StreetId);
				return;
			}

			if(mapObject.PointType.IsObject() || mapObject.PointType.IsStreet() || mapObject.PointType.IsUserAddress())
			{
				UpdateSearchAddressResult(new[] { mapObject.ToMapObjectName() });
			}
		}

		private void SetMapObject(string addressName)
		{
			MapObject = new ClientMapObject
			{
				UserAddress = addressName
			};
		}

		private void SetMapObject(ClientMapObject mapObject)
		{
			// Null or empty objects are ignored, so the previous MapObject stays.
			if(mapObject == null || mapObject.IsEmpty)
				return;

			MapObject = mapObject;
		}

		public void Clear()
		{
			SearchAddressResult.Clear();
			SetMapObject(string.Empty);
			// Resetting the count relies on the negative-count guard in Request for calls still
			// running.
			_inProgressCount = 0;
		}
	}
}
