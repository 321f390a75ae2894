/*
 * A single source for user-facing text. Related captions are grouped into four sub-interfaces:
 * tariff info, user data, login and busy. Flat string properties cover dialogs, buttons and order
 * screens, and four methods turn enums or a number into text.
 */
using Model;

namespace MobileApp.Client.Core.Services
{
    public interface ILocalizationService
    {
        /// <summary>
        /// Each grouped interface is reached through these properties, never through flat strings
        /// on this interface.
        /// </summary>
        ITariffInfoLocalization TariffInfo { get; }
        IUserDataLocalization UserData { get; }
        ILoginLocalization Login { get; }
        IBusyLocalization Busy { get; }


        string Connecting { get; }
        string LoadingOrdersHistory { get; }
        string YouAreBanned { get; }
        string YouAlreadyHaveOrderCreateNewQuestion { get; }
        string No { get; }
        string Yes { get; }
        string Ok { get; }
        string GoToOrder { get; }
        string Go { get; }
        string LoadMore { get; }
        string DriverIsWaiting { get; }
        string Cancel { get; }
        string Create { get; }
        string OrderSupplyPoint { get; }
        string OrderToPoint { get; }
        string Updating { get; }
        string CancelOrder { get; }
        string CancelOrderQ { get; }
        string Order { get; }
        string CreatingOrder { get; }
        string ToOrder { get; }
        string Close { get; }
        string OrderClosedByDispatcherAsExecuted { get; }
        string OrderExecuted { get; }
        string Reason { get; }
        string OrderCanceledByDispatcher { get; }
        string OrderWasCanceled { get; }
        string AddToCost { get; }
        string OrderNotes { get; }
        string From { get; }
        string To { get; }
        string Created { get; }
        string Executed { get; }
        string Change { get; }
        string Save { get; }
        string SelectNumber { get; }
        string AddressSearch { get; }
        string EnterAddressForSearch { get; }
        string Menu { get; }
        string Options { get; }

        /// <summary>
        /// LocalizeAsActive and LocalizeAsExecuted both take OrderStatusEnum, so one status can
        /// produce two different texts. Which one you get depends on the method the caller picks.
        /// </summary>
        string LocalizeAsActive(OrderStatusEnum statusId);

        string LocalizeAsExecuted(OrderStatusEnum statusId);

        string Localize(OrderDeleteTypeEnum deleteType);

        /// <summary>
        /// Takes a double, so any rounding of the minute value is left to the implementation.
        /// </summary>
        string MinInWayInfo(double min);
    }
}
