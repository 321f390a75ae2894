/*
 * Exposes a single payload-free Notify state message.
 */
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.Services
{
    public interface INotifyService
    {
        IStateMessage Notify { get; }
    }
}
