/*
 * Two captions for busy indicators, one for login and one for saving.
 */
namespace MobileApp.Client.Core.Services
{
    public interface IBusyLocalization
    {
        string Login { get; }
        string Saving { get; }
    }
}
