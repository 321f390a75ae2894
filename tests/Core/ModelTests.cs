/*
 * Unit tests for the client core without a device: map object parts, localization that follows the
 * culture, release of disposed message bus listeners, haversine distances, and RoadTrekker
 * trimming a route it asked a ServerProxy for. The route test answers the proxy through a
 * FakeConnection, so each request and reply happens inside the call that sends it, unless the
 * responder is cleared and a reply is pushed later by hand. The culture test changes a
 * process-wide setting and puts it back in finally.
 */
using System;
using System.Globalization;
using MobileApp.Client.Core;
using MobileApp.Client.Core.Services;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.StateProvider.Server;
using MobileApp.Client.Core.ViewModels;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Client.Model.Server.Base;
using Model;
using ReactiveUI;
using ReactiveUI.StateMessage;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JsonSerializer;
using Xunit;

namespace Tests.Core
{
    public class ModelTests
    {
        [Fact]
        public void ClientMapObject_ReportsThePartThatIsSet()
        {
            var point = new WorldPoint(37.6, 55.7);
            var street = new ClientMapObject { Street = new ClientStreetModel { Name = "Lenina", Point = point } };
            var cityObject = new ClientMapObject { Object = new ClientObjectCityModel { Name = "Station", Point = point } };
            var building = new ClientMapObject { Building = new ClientBuildingModel { StreetName = "Lenina", Name = "5", Point = point } };
            var userAddress = new ClientMapObject { UserAddress = "Gate 3" };

            Assert.Equal((MapPointType.Street, "Lenina"), (street.PointType, street.GetAddress()));
            Assert.Equal((MapPointType.Object, "Station"), (cityObject.PointType, cityObject.GetAddress()));
            // A building's address joins the street name and the building name with ", ".
            Assert.Equal((MapPointType.Building, "Lenina, 5"), (building.PointType, building.GetAddress()));
            Assert.Equal((MapPointType.UserAddress, "Gate 3"), (userAddress.PointType, userAddress.GetAddress()));
            Assert.Same(point, cityObject.GetPoint());
            Assert.Same(point, building.GetPoint());
            // A map object with no part set counts as empty, while a user address alone makes it
            // non-empty.
            Assert.True(new ClientMapObject().IsEmpty);
            Assert.False(userAddress.IsEmpty);
        }

        [Fact]
        public void LocalizationService_FollowsTheCulture()
        {
            var localization = new LocalizationService();
            try
            {
                AppCore.SetCultureInfo(new CultureInfo("ru"));
                Assert.Equal("Принять заказ.", localization.LocalizeAsActive(OrderStatusEnum.TakeОrder));
                Assert.Equal("Заказ отменен водителем", localization.LocalizeAsExecuted(OrderStatusEnum.ExpiredOrder));
                AppCore.SetCultureInfo(new CultureInfo("en"));
                Assert.Equal("Take the order.", localization.LocalizeAsActive(OrderStatusEnum.TakeОrder));
                // In English an expired order shows the same active text as a new one.
                Assert.Equal(localization.LocalizeAsActive(OrderStatusEnum.NewOrder), localization.LocalizeAsActive(OrderStatusEnum.ExpiredOrder));
                Assert.Equal("The driver refused", localization.Localize(OrderDeleteTypeEnum.RefusedDriver));
                // None has empty text rather than a label.
                Assert.Equal("", localization.Localize(OrderDeleteTypeEnum.None));
            }
            finally
            {
                AppCore.SetCultureInfo(null);
            }
        }

        [Fact]
        public void DisposedListener_IsReleasedWhileItsOwnerLives()
        {
            var message = new MessageBusStateMessage<int>(new MessageBus());
            var owner = new object();
            var received = new List<int>();
            // The callback is made in a helper that is not inlined, so no local of this method
            // keeps the lambda alive. After Dispose, only the bus could still hold it, and the
            // test checks that Send delivers nothing and a collection frees it.
            var callback = ListenAndDispose(message, owner, received);
            message.Send(1);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Empty(received);
            Assert.False(callback.IsAlive);
            // Keeps owner reachable until here, so the release cannot come from the owner being
            // collected.
            GC.KeepAlive(owner);
        }

        /// <summary>
        /// Without inlining, the lambda's only strong reference ends when this frame returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference ListenAndDispose(MessageBusStateMessage<int> message, object owner, List<int> received)
        {
            Action<int> callback = a => received.Add(a);
            message.Listen(owner, callback).Dispose();
            return new WeakReference(callback);
        }

        [Fact]
        public void DistanceInKm_IsHaversine_AndFarForInvalidPoints()
        {
            // One degree of longitude on the equator: with a 6371 km radius, 6371 × π / 180 ≈
            // 111.19 km, compared to 2 places.
            Assert.Equal(111.19, new WorldPoint(0, 0).DistanceInKm(new WorldPoint(1, 0)), 2);
            // Compared exactly: for this pair the result is a fixed value, not a haversine
            // distance.
            Assert.Equal(65999, new WorldPoint(0, 90).DistanceInKm(new WorldPoint(0, 0)));
        }

        [Fact]
        public void RoadTrekker_TrimsPassedRoutePoints()
        {
            var connection = new FakeConnection();
            // The server's route: a straight line north, a point about every 55 m.
            Func<string, object> route = json =>
            {
                // The reply echoes the request's Id so the proxy can match it to the request it
                // sent.
                var request = Json.Deserialize<ClientRequestBase<ClientGetRoutePointsRequest>>(json);
                var points = Enumerable.Range(0, 10).Select(i => new WorldPoint(37.0, 55.0 + i * 0.0005)).ToList();
                return new ClientResponseBase<ClientGetRoutePointsResponse>
                {
                    Id = request.Id, Operation = ClientOperation.GetRoutePoints,
                    Data = new ClientGetRoutePointsResponse { RoutePoints = points }
                };
            };
            // The reply is raised inside SendAsync, so the route arrives before UpdateFromPoint
            // returns.
            connection.Responder = json => Json.Serialize(route(json));
            var trekker = new RoadTrekker(new ServerProxy(connection, new MessageBusServerStateProvider(new MessageBus())));
            // The target is the last of the ten route points (55.0 + 9 × 0.0005 = 55.0045).
            trekker.SetPointTo(new WorldPoint(37.0, 55.0045));
            trekker.UpdateFromPoint(new WorldPoint(37.0, 55.0));
            Assert.Equal(10, trekker.Route.Count);
            var whole = trekker.Distance;

            // The rider is just north of the fifth point (55.0020), so every point up to it has
            // been passed.
            var rider = new WorldPoint(37.0, 55.00201);
            trekker.UpdateFromPoint(rider);

            // The trimmed route starts at the rider itself, followed only by points still ahead.
            Assert.Equal(rider, trekker.Route[0]);
            Assert.True(trekker.Route.Count < 10);
            Assert.True(trekker.Route.Skip(1).All(p => p.Latitude > 55.002));
            // The rider moved 0.00201° north, about 0.00201 × 111.19 ≈ 0.2235 km, and the distance
            // shrinks by that amount.
            Assert.Equal(whole - 0.2235, trekker.Distance, 2);

            // A route that arrives after the target has changed is dropped.
            connection.Responder = null;
            trekker.SetPointTo(new WorldPoint(37.1, 55.1));
            trekker.UpdateFromPoint(rider);
            trekker.SetPointTo(new WorldPoint(37.2, 55.2));
            connection.Receive(route(connection.Sent.Last()));
            Assert.Empty(trekker.Route);
        }
    }
}
