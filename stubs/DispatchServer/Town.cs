// Stands in for the dispatch server: its own small invented town, taxi types with tariffs, options and phones.
using System;
using System.Collections.Generic;
using System.Linq;
using MobileApp.Client.Model;
using MobileApp.Model;
using Model;

namespace DispatchServer
{
    public static class Town
    {
        public const double AverageOneKmTravelTime = 2.0;

        public static readonly List<ClientStreetModel> Streets = new List<ClientStreetModel>();
        public static readonly List<ClientBuildingModel> Buildings = new List<ClientBuildingModel>();

        public static readonly List<ClientObjectCityModel> Objects = new List<ClientObjectCityModel>
        {
            new ClientObjectCityModel { Id = 1, Name = "Вокзал", Point = new WorldPoint(38.0000, 56.0000) },
            new ClientObjectCityModel { Id = 2, Name = "Центральный рынок", Point = new WorldPoint(38.0150, 56.0080) },
            new ClientObjectCityModel { Id = 3, Name = "Городская больница", Point = new WorldPoint(38.0300, 56.0200) },
            new ClientObjectCityModel { Id = 4, Name = "Аэропорт", Point = new WorldPoint(38.1000, 56.0500) }
        };

        public static readonly List<ClientTaxiTypeModel> TaxiTypes = new List<ClientTaxiTypeModel>
        {
            TaxiType(TaxiTypeEnum.Econom, "Эконом", 4, 100, 2, 5, 20, 5),
            TaxiType(TaxiTypeEnum.Comfort, "Комфорт", 4, 150, 3, 6, 28, 7),
            TaxiType(TaxiTypeEnum.MicroBus, "Микроавтобус", 8, 250, 3, 6, 35, 9)
        };

        public static readonly List<OrderOptionMobile> OrderOptions = new List<OrderOptionMobile>
        {
            new OrderOptionMobile { Mask = OrderOptionEnum.LargeBoot, Name = "Перевозка груза" },
            new OrderOptionMobile { Mask = OrderOptionEnum.ChildSeat, Name = "Детское кресло" },
            new OrderOptionMobile { Mask = OrderOptionEnum.NonCash, Name = "Безналичный расчёт" },
            new OrderOptionMobile { Mask = OrderOptionEnum.Animals, Name = "Перевозка животных" },
            new OrderOptionMobile { Mask = OrderOptionEnum.Conditioner, Name = "Кондиционер" }
        };

        public static readonly List<DispatcherPhoneNumber> DispatcherPhoneNumbers = new List<DispatcherPhoneNumber>
        {
            new DispatcherPhoneNumber { Number = "+74950000001", Description = "Диспетчер" },
            new DispatcherPhoneNumber { Number = "+74950000002", Description = "Ночью" }
        };

        public static readonly List<ClientDriverInfo> Drivers = new List<ClientDriverInfo>
        {
            new ClientDriverInfo { DriverId = 11, TaxiId = 101, Name = "Иван Петров", PhoneNumber = "+79000000011", CarColor = "белый", CarNumber = "А111АА", CarModel = "Lada Vesta" },
            new ClientDriverInfo { DriverId = 12, TaxiId = 102, Name = "Сергей Смирнов", PhoneNumber = "+79000000012", CarColor = "серый", CarNumber = "В222ВВ", CarModel = "Kia Rio" },
            new ClientDriverInfo { DriverId = 13, TaxiId = 103, Name = "Олег Соколов", PhoneNumber = "+79000000013", CarColor = "чёрный", CarNumber = "С333СС", CarModel = "Skoda Octavia" }
        };

        static Town()
        {
            // Each street runs from its start by a fixed step; building n stands n steps along it.
            AddStreet(1, "Садовая улица", 38.0000, 56.0020, 0.0010, 0.0000, 20);
            AddStreet(2, "Лесная улица", 38.0050, 56.0000, 0.0000, 0.0008, 15);
            AddStreet(3, "Речная улица", 38.0100, 56.0150, 0.0012, 0.0004, 12);
            AddStreet(4, "Проспект Мира", 37.9900, 55.9950, 0.0015, 0.0010, 30);
        }

        private static void AddStreet(int id, string name, double longitude, double latitude, double stepLongitude,
            double stepLatitude, int count)
        {
            var street = new ClientStreetModel { Id = id, Name = name, Point = new WorldPoint(longitude, latitude) };
            Streets.Add(street);
            for (var n = 1; n <= count; n++)
            {
                Buildings.Add(new ClientBuildingModel
                {
                    Id = id * 1000 + n, Name = n.ToString(), StreetId = id, StreetName = name,
                    Point = new WorldPoint(longitude + stepLongitude * n, latitude + stepLatitude * n)
                });
            }
        }

        private static ClientTaxiTypeModel TaxiType(TaxiTypeEnum type, string name, int maxPassengers, double startPrice,
            double kmInStartPrice, double minInStartPrice, double priceKm, double priceMin)
        {
            return new ClientTaxiTypeModel
            {
                TaxiType = type, Name = name, PictureId = (int)type, MaxPassengers = maxPassengers,
                TariffInfo = new TariffMobile
                {
                    Id = (int)type + 1, Name = name, StartPrice = startPrice, KmInStartPrice = kmInStartPrice,
                    MinInStartPrice = minInStartPrice, PriceKm = priceKm, PriceMin = priceMin
                }
            };
        }

        public static List<MapObjectName> Search(string query)
        {
            var text = (query ?? "").Trim();
            if (text.Length == 0)
            {
                return new List<MapObjectName>();
            }
            return Streets.Where(a => Contains(a.Name, text))
                .Select(a => new MapObjectName { Id = a.Id, Name = a.Name, PointType = MapPointType.Street })
                .Concat(Objects.Where(a => Contains(a.Name, text))
                    .Select(a => new MapObjectName { Id = a.Id, Name = a.Name, PointType = MapPointType.Object }))
                .ToList();
        }

        private static bool Contains(string name, string text)
        {
            return name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        public static List<MapObjectName> BuildingsOf(int streetId)
        {
            return Buildings.Where(a => a.StreetId == streetId)
                .Select(a => new MapObjectName { Id = a.Id, Name = a.Name, PointType = MapPointType.Building })
                .ToList();
        }

        /// <summary>
        /// Fills the target with the town's object of that id and type; an unknown one leaves it empty.
        /// </summary>
        public static T MapObject<T>(int id, MapPointType pointType) where T : ClientMapObject, new()
        {
            var result = new T();
            switch (pointType)
            {
                case MapPointType.Street:
                    result.Street = Streets.FirstOrDefault(a => a.Id == id);
                    break;
                case MapPointType.Building:
                    result.Building = Buildings.FirstOrDefault(a => a.Id == id);
                    break;
                case MapPointType.Object:
                    result.Object = Objects.FirstOrDefault(a => a.Id == id);
                    break;
            }
            return result;
        }

        public static ClientBuildingModel NearestBuilding(WorldPoint point)
        {
            return Buildings.OrderBy(a => a.Point.DistanceInKm(point)).First();
        }

        /// <summary>
        /// The points of the order that have coordinates, in order.
        /// </summary>
        public static List<WorldPoint> PointsWithCoordinates(IEnumerable<ClientMapObject> points)
        {
            return (points ?? Enumerable.Empty<ClientMapObject>())
                .Where(a => a != null && !a.IsEmpty)
                .Select(a => a.GetPoint())
                .Where(a => a != null && !a.IsNullOrZero())
                .ToList();
        }

        public static double LengthKm(IList<WorldPoint> points)
        {
            double km = 0;
            for (var i = 1; i < points.Count; i++)
            {
                km += points[i - 1].DistanceInKm(points[i]);
            }
            return km;
        }

        /// <summary>
        /// The start price covers its km and minutes; the rest is paid by the km and minute prices,
        /// with minutes taken from the average minutes per km.
        /// </summary>
        public static decimal Cost(TariffMobile tariff, double km)
        {
            var minutes = km * AverageOneKmTravelTime;
            var cost = tariff.StartPrice + Math.Max(0, km - tariff.KmInStartPrice) * tariff.PriceKm +
                Math.Max(0, minutes - tariff.MinInStartPrice) * tariff.PriceMin;
            return Math.Round((decimal)cost);
        }

        /// <summary>
        /// A straight line through the points with a point about every 100 m.
        /// </summary>
        public static List<WorldPoint> Line(IList<WorldPoint> points)
        {
            var result = new List<WorldPoint>();
            for (var i = 1; i < points.Count; i++)
            {
                var from = points[i - 1];
                var to = points[i];
                var steps = Math.Max(1, (int)Math.Ceiling(from.DistanceInKm(to) * 10));
                for (var s = result.Count == 0 ? 0 : 1; s <= steps; s++)
                {
                    result.Add(new WorldPoint(from.Longitude + (to.Longitude - from.Longitude) * s / steps,
                        from.Latitude + (to.Latitude - from.Latitude) * s / steps));
                }
            }
            return result;
        }
    }
}
