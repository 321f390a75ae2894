/*
 * Exposes a single bool state message, LoggedIn, over a message bus. It takes MessageBus.Current
 * when no bus is given and throws ArgumentNullException for a null one. Its channel name is the
 * class name joined directly to "LoggedIn", with no dot between.
 */
using System;
using ReactiveUI;
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.StateProvider.Authentication
{
    public sealed class MessageBusAuthenticationStateProvider : IAuthenticationStateProvider
    {
        #region Constructors

        public MessageBusAuthenticationStateProvider()
            : this(MessageBus.Current)
        {
        }

        public MessageBusAuthenticationStateProvider(IMessageBus bus)
        {
            if (bus == null)
            {
                throw new ArgumentNullException(nameof(bus));
            }

            const string stateMessageNamePrefix = nameof(MessageBusAuthenticationStateProvider);

            LoggedIn = new MessageBusStateMessage<bool>(bus, stateMessageNamePrefix + nameof(LoggedIn));
        }

        #endregion

        #region Implementation of IAuthenticationStateProvider

        public IStateMessage<bool> LoggedIn { get; }

        #endregion
    }
}
