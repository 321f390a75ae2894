/*
 * Converts a ClientMapObject into a MapObjectName. It tests PointType for street, object, building
 * and user address in that order, then copies the id and name from the matching nested member.
 */
using System;
using MobileApp.Client.Model;
using Model;

namespace MobileApp.Client.Core.Extensions
{
    public static class ClientMapObjectExtension
    {
        public static MapObjectName ToMapObjectName(this ClientMapObject mapObject)
        {
            // The first predicate that holds wins, so reordering these checks changes the result
            // for any PointType that more than one of them accepts. Each branch reads only its own
            // nested member, and that member being null throws a NullReferenceException.
            if (mapObject.PointType.IsStreet())
            {
                return new MapObjectName
                {
                    Id = mapObject.Street.Id,
                    Name = mapObject.Street.Name,
                    PointType = MapPointType.Street
                };
            }
            if (mapObject.PointType.IsObject())
            {
                return new MapObjectName
                {
                    Id = mapObject.Object.Id,
                    Name = mapObject.Object.Name,
                    PointType = MapPointType.Object
                };
            }
            if (mapObject.PointType.IsBuilding())
            {
                return new MapObjectName
                {
                    Id = mapObject.Building.Id,
                    Name = mapObject.Building.Name,
                    PointType = MapPointType.Building
                };
            }
            // A user address is held as plain text with no id of its own, so Id is set to 0 and
            // Name carries that text.
            if (mapObject.PointType.IsUserAddress())
            {
                return new MapObjectName
                {
                    Id = 0,
                    Name = mapObject.UserAddress,
                    PointType = MapPointType.UserAddress
                };
            }

            // Any type that matches none of the checks above gives None with an empty name, so
            // callers never get null.
            return new MapObjectName
            {
                Id = 0,
                Name = string.Empty,
                PointType = MapPointType.None
            };
        }
    }
}
