/*
 * A geographic point whose longitude and latitude serialize under the short names LN and LT. It
 * offers value equality on both coordinates and a great-circle distance using the haversine
 * formula. The instance DistanceInKm passes latitude first to the static overload. That overload
 * returns a fixed large value when either point is out of range.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// WorldPoint represents a geographical reference.
    /// </summary>
    [DebuggerDisplay("LT = {Latitude}, LN = {Longitude}")]
    [DataContract]
    public class WorldPoint : ILatLng
    {
        [DataMember(Name = "LN")]
        public double Longitude { get; set; }

        [DataMember(Name = "LT")]
        public double Latitude { get; set; }

        public WorldPoint() { }
        public WorldPoint(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }

        public static bool operator ==(WorldPoint left, WorldPoint right)
        {
            if (ReferenceEquals(left, right)) { return true; }
            // Object.Equals is used instead of == null so the check does not call back into this
            // operator.
            if (Object.Equals(left, null)) { return false; }
            if (Object.Equals(right, null)) { return false; }
            return (left.Longitude == right.Longitude &&
                left.Latitude == right.Latitude);
        }
        public static bool operator !=(WorldPoint left, WorldPoint right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            // An exact type match is required, so a subclass instance never equals a plain
            // WorldPoint with the same coordinates.
            if (obj == null || GetType() != obj.GetType()) { return false; }
            WorldPoint other = (WorldPoint)obj;
            if (this.Longitude == other.Longitude && this.Latitude == other.Latitude) { return true; }
            return false;
        }
        public override int GetHashCode()
        {
            // Coordinates are truncated to int, so nearby points share a hash: (10.2, 45.9) and
            // (10.7, 45.1) both give 10 ^ 45. This stays consistent with Equals.
            return ((int)this.Longitude ^ (int)this.Latitude);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double DistanceInKm(WorldPoint worldPoint)
        {
            return DistanceInKm(this.Latitude, this.Longitude, worldPoint.Latitude, worldPoint.Longitude);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double DistanceInKm(double latitudeA, double longitudeA, double latitudeB, double longitudeB)
        {
            // intentionally make distance very far away if points are invalid
            if (latitudeA <= -90 || latitudeA >= 90 || longitudeA <= -180 || longitudeA >= 180 ||
                latitudeB <= -90 || latitudeB >= 90 || longitudeB <= -180 || longitudeB >= 180)
            {
                // The bounds are exclusive, so a latitude of exactly ±90 or a longitude of exactly
                // ±180 also gets this value.
                return 65999;
            }
            double radiansPerDegree = 0.017453292519943295; // pi/180
            double halfRadiansPerDegree = 0.008726646259971648; // pi/360
            // The Earth's diameter in km, because the haversine distance is 2R·asin(√a).
            double diameter = 12742;
            var sinHalfLatitudeDelta = Math.Sin(halfRadiansPerDegree * (latitudeB - latitudeA));
            var sinHalfLongitudeDelta = Math.Sin(halfRadiansPerDegree * (longitudeB - longitudeA));
            // Alpha is the haversine term; for (0,0) to (0,1) it is about 7.615e-5, its square
            // root is about 0.0087265, and the result is about 111.19 km.
            double alpha = sinHalfLatitudeDelta * sinHalfLatitudeDelta +
                sinHalfLongitudeDelta * sinHalfLongitudeDelta * Math.Cos(radiansPerDegree * latitudeA) *
                 Math.Cos(radiansPerDegree * latitudeB);
            // Math.Min caps the root at 1 so rounding cannot push Asin outside its domain and
            // return NaN.
            return diameter * Math.Asin(Math.Min(1, Math.Sqrt(alpha)));
        }
    }
}
