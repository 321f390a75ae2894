/*
 * Declares read-only app settings on a reactive object: GPS accuracy, notification, vibration and
 * language options.
 */
using ReactiveUI;

namespace MobileApp.Client.Core.ViewModels
{
	public interface ILocalAppSettings: IReactiveObject
	{
        float GpsAccuracy { get; }
        bool NewOrderNotify { get; }
        bool NewOrderSpeechAddressTo { get; }
        bool UseVibro { get; }
		string AppLanguageShortName { get; }
	}
}
