using System;

namespace Model
{
    /// <summary>
    /// Экстеншены для класса LatLng
    /// </summary>
    public static class LatLngExtension
    {
        /// <summary>
        /// Преобразование LatLng в абсолютные координаты в прогекции Меркатора
        /// </summary>
        /// <param name="latLng">Точка LatLng, которую нужно преобразоватькм проекцию Меркатора</param>
        public static WorldPoint ToWorldPoint(this ILatLng latLng)
        {
            // A null point yields a default WorldPoint instead of throwing.
            if (latLng == null)
                return new WorldPoint();

            return new WorldPoint(longitude: latLng.Longitude, latitude: latLng.Latitude);
        }

        /// <summary>
        /// Если значение экземпляра нулевое, возвращает true, в противном случае false.
        /// </summary>
        public static bool IsNullOrZero(this ILatLng latLng)
        {
            if (latLng == null)
                return true;

            // Both coordinates must be within 0.00001 degrees of zero; a point with only one
            // coordinate at zero is not treated as zero.
            return (Math.Abs(latLng.Latitude) < 0.00001) && (Math.Abs(latLng.Longitude) < 0.00001);
        }
    }
}
