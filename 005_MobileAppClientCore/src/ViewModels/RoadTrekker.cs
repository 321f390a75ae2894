/*
 * Tracks a route from the current position to a target point and keeps the remaining distance up
 * to date. SetPointTo clears the route and sets the target. Each UpdateFromPoint call then either
 * fetches the route from the server, if it is empty, or trims points already passed and moves the
 * first point to the new position. Route and _distances share indices and are kept in step. A
 * position too far from the route triggers a fresh fetch.
 */
using System.Collections.Generic;
using System.Linq;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.Server;
using Model;
using ReactiveUI;
using System.Runtime.CompilerServices;
using System;

namespace MobileApp.Client.Core.ViewModels
{
	public class RoadTrekker : BaseViewModel
	{
		private double _distance;
		/// <summary>
		/// Measured in km, since it is compared with DistanceInKm results. It is both the largest
		/// gap allowed between route points and the base tolerance for leaving the route.
		/// </summary>
		private const double ThresholdDistance = 0.06;

		private readonly IServerProxy _serverProxy;

		public double Distance
		{
			get { return _distance; }
			set { this.RaiseAndSetIfChanged(ref _distance, value); }
		}

		public WorldPoint PointTo { get; private set; }

		public ReactiveList<WorldPoint> Route { get; } = new ReactiveList<WorldPoint>();

		/// <summary>
		/// _distances[i] is the remaining route length in km from Route[i] to the last point.
		/// </summary>
		private readonly List<double> _distances = new List<double>();

		/// <summary>
		/// Farthest the nearest route point may be from the position before the route is fetched
		/// again.
		/// </summary>
		private double _allowedDistance = ThresholdDistance;

		public RoadTrekker(IServerProxy serverProxy)
		{
			_serverProxy = serverProxy;
		}

		public void SetPointTo(WorldPoint to)
		{
			Reset();
			PointTo = to;
		}

		public void UpdateFromPoint(WorldPoint from) => UpdateRoute(from);

		/// <summary>
		/// Fire-and-forget. A missing result gives an empty route, so the next position update asks
		/// for it again.
		/// </summary>
		private async void LoadRoute(WorldPoint from)
		{
			if (from == null || PointTo == null)
				return;

			var pointTo = PointTo;
			var points = (await _serverProxy.GetRoutePoints(from, pointTo)).Result?.RoutePoints ?? new List<WorldPoint>();
			// A reply for a target that was changed or reset meanwhile is dropped.
			if (pointTo != PointTo)
				return;
			_allowedDistance = ThresholdDistance;
			FixDistanceBetweenPoints(points, ThresholdDistance);

			using(Route.SuppressChangeNotifications())
			{
				Route.Clear();
				Route.AddRange(points);
				UpdateDistance(points);
			}
		}

		/// <summary>
		/// Builds suffix sums from the end. For points A,B,C with AB = 1 and BC = 2 it gives [3, 2,
		/// 0].
		/// </summary>
		private void UpdateDistance(List<WorldPoint> points)
		{
			_distances.Clear();
			_distances.AddRange(new double[points.Count]);
			for(var i = points.Count - 1; i >= 1; i--)
			{
				_distances[i - 1] = _distances[i] + points[i].DistanceInKm(points[i - 1]);
			}
			UpdateDistance();
		}

		private void UpdateDistance()
		{
			// At least two points are needed. Otherwise Distance keeps its previous value.
			if(_distances.Count > 1)
				Distance = _distances[0];
		}
		
		/// <summary>
		/// Splits any gap of maxDistance or more with a coordinate midpoint, and i-- re-checks the
		/// first new half. For example, a 0.2 km gap becomes two 0.1 km gaps, and then four 0.05 km
		/// gaps. WorldPoint takes longitude first.
		/// </summary>
		private static void FixDistanceBetweenPoints(IList<WorldPoint> points, double maxDistance)
		{
			for(var i = 0; i < points.Count - 1; i++)
			{
				var p1 = points[i];
				var p2 = points[i + 1];

				if(p1.DistanceInKm(p2) < maxDistance)
					continue;

				var lat = (p1.Latitude + p2.Latitude) / 2;
				var lon = (p1.Longitude + p2.Longitude) / 2;
				points.Insert(i + 1, new WorldPoint(lon, lat));
				i--;
			}
		}

		private void UpdateRoute(WorldPoint from)
		{
			if(from.IsNullOrZero())
				return;

			if(Route.IsEmpty)
			{
				LoadRoute(from);
				return;
			}

			if(Route.Count < 2)
				return;

			using(Route.SuppressChangeNotifications())
			{
				UpdateRoute(from, Route);
			}
		}

		private void UpdateRoute(WorldPoint from, ReactiveList<WorldPoint> route)
		{
			var idx = -1;
			var distance = double.MaxValue;
			// Index 0 is the last known position, so the search starts at 1 and looks only as far
			// as index 14.
			for(var i = 1; i < route.Count && i < 15; i++)
			{
				var dist = from.DistanceInKm(route[i]);
				if(dist < distance)
				{
					idx = i;
					distance = dist;
				}
			}

			// Under 1e-4 km the position has not moved along the route in any way that matters, so
			// nothing is changed.
			if(distance < 1e-4 || idx == -1)
				return;

			if(distance > _allowedDistance)
			{
				LoadRoute(from);
				return;
			}

			if(idx > 1)
			{
				// The bound is read again after each removal. With idx = 5 and 20 points, indices
				// 1 to 4 go and the old point at 5 becomes Route[1]. Near the end, at least three
				// points stay.
				for(var i = 1; i < idx && i < route.Count - 2; i++)
				{
					route.RemoveAt(1);
					_distances.RemoveAt(1);
				}
				var firstLegDistance = from.DistanceInKm(route[1]);
				_distances[0] = _distances[1] + firstLegDistance;
				// The first leg is added so that standing anywhere between Route[0] and Route[1]
				// does not count as leaving the route.
				_allowedDistance = firstLegDistance + ThresholdDistance;
			}

			if(route.Count > 3)
			{
				var p2 = route[1];
				var p3 = route[2];
				// Drops Route[1] once the position has passed it, that is, when the angle at
				// Route[1] is 90° or less.
				if(ShouldRemove(from, p2, p3))
				{
					route.RemoveAt(1);
					_distances.RemoveAt(1);
					var firstLegDistance = from.DistanceInKm(route[1]);
					_distances[0] = _distances[1] + firstLegDistance;
					_allowedDistance = firstLegDistance + ThresholdDistance;
				}
			}
			// Route[0] always becomes the current position, and the remaining total is rebuilt
			// from _distances[1].
			route[0] = from;
			_distances[0] = _distances[1] + from.DistanceInKm(route[1]);
			UpdateDistance();
		}

		static bool ShouldRemove(WorldPoint a, WorldPoint b, WorldPoint c)
		{
			var ac = c.DistanceInKm(a);
			var ab = a.DistanceInKm(b);
			var bc = b.DistanceInKm(c);
			// Law of cosines for the angle at b. If a coincides with b the ratio is NaN, the
			// comparison is false, and the point is kept.
			var angle = (180 / Math.PI) * Math.Acos((ab * ab + bc * bc - ac * ac) / (2 * ab * bc));
			return angle <= 90;
		}

		/// <summary>
		/// Clearing PointTo makes any LoadRoute still in flight drop its reply.
		/// </summary>
		public void Reset()
		{
			PointTo = null;
			using(Route.SuppressChangeNotifications())
			{
				Route.Clear();
			}
		}
	}
}
