/*
 * Extension predicates for MapPointType, each testing for exactly one member. None, Sector and
 * undefined values make all four return false, and no two can be true at once.
 */
using System;

namespace Model
{
    public static class MapPointTypeExtension
    {
        public static bool IsBuilding(this MapPointType pointType)
        {
            return pointType == MapPointType.Building;
        }

        public static bool IsStreet(this MapPointType pointType)
        {
            return pointType == MapPointType.Street;
        }

        public static bool IsObject(this MapPointType pointType)
        {
            return pointType == MapPointType.Object;
        }

        public static bool IsUserAddress(this MapPointType pointType)
        {
            return pointType == MapPointType.UserAddress;
        }
    }
}
