/*
 * Three address messages: one carrying a ClientMapObject, one carrying a map object paired with a
 * bool, and one carrying a bool alone.
 */
using System;
using MobileApp.Client.Model;
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.StateProvider
{
    public interface ISetAddressStateProvider
    {
        IStateMessage<ClientMapObject> UserAddress { get; }
        IStateMessage<Tuple<ClientMapObject, bool>> SetAddress { get; }
        IStateMessage<bool> SetSupplyAddress { get; }
    }
}
