/*
 * Exposes one string state message, Call, over the given message bus on the channel named
 * "NavigationService.Call", and throws ArgumentNullException when the bus is null.
 */
using System;
using ReactiveUI;
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.Services
{
    public class CallService : ICallService
    {
        public CallService(IMessageBus bus)
        {
            if (bus == null)
            {
                throw new ArgumentNullException(nameof(bus));
            }

            const string msName = nameof (NavigationService) + ".";
            Call = new MessageBusStateMessage<string>(bus, msName + nameof (Call));
        }

        public IStateMessage<string> Call { get; }
    }
}
