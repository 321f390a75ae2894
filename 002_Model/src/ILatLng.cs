/*
 * Read-only latitude and longitude, read by ToWorldPoint and IsNullOrZero.
 */
namespace Model
{
    public interface ILatLng
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}
