/*
 * Exposes three state-message channels for the address-setting flow, each bound to the given
 * ReactiveUI message bus. Each key joins the class name with the property name, so two instances
 * on one bus get identical keys.
 */
using MobileApp.Client.Model;
using ReactiveUI;
using ReactiveUI.StateMessage;
using System;

namespace MobileApp.Client.Core.StateProvider
{
	public sealed class MessageBusSetAddressStateProvider : ISetAddressStateProvider
	{
		public IStateMessage<ClientMapObject> UserAddress { get; }
		public IStateMessage<Tuple<ClientMapObject, bool>> SetAddress { get; }
		public IStateMessage<bool> SetSupplyAddress { get; }
		public MessageBusSetAddressStateProvider(IMessageBus bus)
		{
			// A null bus fails here, at construction, before any channel is built.
			if(bus == null)
				throw new ArgumentNullException(nameof(bus));

			var uniqueKey = nameof(MessageBusSetAddressStateProvider);
			UserAddress = new MessageBusStateMessage<ClientMapObject>(bus, $"{uniqueKey}{nameof(UserAddress)}");
			SetAddress = new MessageBusStateMessage<ClientMapObject, bool>(bus, $"{uniqueKey}{nameof(SetAddress)}");
			SetSupplyAddress = new MessageBusStateMessage<bool>(bus, $"{uniqueKey}{nameof(SetSupplyAddress)}");
		}
	}
}
