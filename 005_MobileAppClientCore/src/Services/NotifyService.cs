/*
 * Exposes a single Notify state message on the given bus, named "NavigationService.Notify", with
 * the same prefix NavigationService uses.
 */
using System;
using ReactiveUI.StateMessage;
using ReactiveUI;

namespace MobileApp.Client.Core.Services
{
    public class NotifyService : INotifyService
    {
        public NotifyService(IMessageBus bus)
        {
            // A null bus is rejected at construction.
            if (bus == null)
                throw new ArgumentNullException("bus");

            const string namePreffix = "NavigationService.";
            Notify = new MessageBusStateMessage(bus, namePreffix + "Notify");
        }

        #region INotifyService Members

        public IStateMessage Notify { get; private set; }

        #endregion INotifyService Members
    }
}
