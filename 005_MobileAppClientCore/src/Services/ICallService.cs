/*
 * Exposes one Call state message whose payload is a string.
 */
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.Services
{
    public interface ICallService
    {
        IStateMessage<string> Call { get; }
    }
}
