/*
 * Captions for tariff details: per-minute, waiting, in-city and out-of-city headers, plus cost,
 * free-minute and included-kilometre labels.
 */
namespace MobileApp.Client.Core.Services
{
    public interface ITariffInfoLocalization
    {
        string MinHeader { get; }
        string SupplyCost { get; }
        string IncludeIdleMin { get; }
        string IncludeKm { get; }
        string WaitingHeader { get; }
        string FreeMin { get; }
        string OneMinCost { get; }
        string InCityHeader { get; }
        string KmCost { get; }
        string OutCityHeader { get; }
    }
}
