/*
 * Supplies the client's display texts by reading them from the LocalizationStrings resources, plus
 * helpers that turn order statuses, delete types and travel minutes into text. Every property is
 * expression-bodied, so each read goes back to LocalizationStrings and nothing is cached here.
 * Grouped texts for tariff info, user data, login and busy states come from four nested classes,
 * each created once per service instance. Status and delete-type values that have no text map to
 * an empty string rather than throwing.
 */
using System;
using MobileApp.Client.Core.Resources;
using Model;

namespace MobileApp.Client.Core.Services
{
    internal class LocalizationService : ILocalizationService
    {
        public string Connecting => LocalizationStrings.Connecting;
        public string LoadingOrdersHistory => LocalizationStrings.LoadingOrdersHistory;
        
        public string YouAreBanned => LocalizationStrings.YouAreBanned;
        public string YouAlreadyHaveOrderCreateNewQuestion => LocalizationStrings.YouAlreadyHaveOrderCreateNewQuestion;
        public string No => LocalizationStrings.No;
        public string Yes => LocalizationStrings.Yes;
        public string Ok => LocalizationStrings.Ok;
        public string GoToOrder => LocalizationStrings.GoToOrder;
        public string Go => LocalizationStrings.Go;
        public string LoadMore => LocalizationStrings.LoadMore;

        public string DriverIsWaiting => LocalizationStrings.DriverIsWaiting;

        public string Cancel => LocalizationStrings.Cancel;
        public string Create => LocalizationStrings.Create;

        /// <summary>
        /// Several members read a resource whose key differs from the member name: this one reads
        /// SupplyAddress, AddToCost reads AddOrderCost and OrderNotes reads NotesForOrder, so
        /// search by the resource key when changing a text.
        /// </summary>
        public string OrderSupplyPoint => LocalizationStrings.SupplyAddress;

        public string OrderToPoint => LocalizationStrings.To;

        public string Updating => LocalizationStrings.Updating;

        public string CancelOrder => LocalizationStrings.CancelOrder;
        public string CancelOrderQ => LocalizationStrings.CancelOrderQ;
        public string Order => LocalizationStrings.Order;
        public string CreatingOrder => LocalizationStrings.CreatingOrder;

        public string ToOrder => LocalizationStrings.ToOrder;

        public string Close => LocalizationStrings.Close;
        public string OrderClosedByDispatcherAsExecuted => LocalizationStrings.OrderClosedByDispatcherAsExecuted;
        public string OrderExecuted => LocalizationStrings.OrderExecuted;
        public string Reason => LocalizationStrings.Reason;

        public string OrderCanceledByDispatcher => LocalizationStrings.OrderCanceledByDispatcher;
        public string OrderWasCanceled => LocalizationStrings.OrderWasCanceled;

        public string AddToCost => LocalizationStrings.AddOrderCost;

        public string OrderNotes => LocalizationStrings.NotesForOrder;
        public string From       => LocalizationStrings.AddressFrom;
        public string To         => LocalizationStrings.AddressTo;

        public string Created => LocalizationStrings.Created;
        public string Executed => LocalizationStrings.Executed;

        public string Change => LocalizationStrings.Change;
        public string Save => LocalizationStrings.Save;
        public string SelectNumber => LocalizationStrings.SelectNumber;

        public string AddressSearch          => LocalizationStrings.AddressSearch;
        public string EnterAddressForSearch  => LocalizationStrings.EnterAddressForSearch;

        public string Menu    => LocalizationStrings.Menu;
        public string Options => LocalizationStrings.Options;

        /// <summary>
        /// Gives the text for a status shown on an active order. NewOrder, OrderRejected,
        /// NeedConfirm and ExpiredOrder all read as searching for a car, and MotionError reads the
        /// same as WaitingCustomer. OrderCanceled has no case here, so it falls to default and
        /// yields an empty string, as None does.
        /// </summary>
        public string LocalizeAsActive(OrderStatusEnum statusId)
        {
            switch (statusId)
            {
                case OrderStatusEnum.NewOrder:
                case OrderStatusEnum.OrderRejected:
                case OrderStatusEnum.NeedConfirm:
                case OrderStatusEnum.ExpiredOrder:
                    return LocalizationStrings.SearchForCar;

                case OrderStatusEnum.TakeОrder:
                    return LocalizationStrings.OrderStatusTakeОrder;

                case OrderStatusEnum.WentToCustomer:
                    return LocalizationStrings.OrderStatusWentToCustomer;

                case OrderStatusEnum.WaitingCustomer:
                case OrderStatusEnum.MotionError:
                    return LocalizationStrings.OrderStatusWaitingCustomer;

                case OrderStatusEnum.DrivenCustomer:
                    return LocalizationStrings.OrderStatusDrivenCustomer;

                case OrderStatusEnum.OrderExecuted:
                    return LocalizationStrings.OrderStatusOrderExecuted;

                case OrderStatusEnum.None:
                default: 
                    return String.Empty;
            }
        }

        /// <summary>
        /// Gives the text for a status shown in order history. Here NewOrder, NeedConfirm and
        /// OrderRejected keep their own texts, unlike in LocalizeAsActive. MotionError still shares
        /// the WaitingCustomer text, and ExpiredOrder reads as canceled.
        /// </summary>
        public string LocalizeAsExecuted(OrderStatusEnum statusId)
        {
            switch (statusId)
            {
                case OrderStatusEnum.NewOrder:
                    return LocalizationStrings.OrderStatusNewOrder;

                case OrderStatusEnum.TakeОrder:
                    return LocalizationStrings.OrderStatusTakeОrder;

                case OrderStatusEnum.NeedConfirm:
                    return LocalizationStrings.OrderStatusNeedConfirm;

                case OrderStatusEnum.WentToCustomer:
                    return LocalizationStrings.OrderStatusWentToCustomer;

                case OrderStatusEnum.WaitingCustomer:
                case OrderStatusEnum.MotionError:
                    return LocalizationStrings.OrderStatusWaitingCustomer;

                case OrderStatusEnum.DrivenCustomer:
                    return LocalizationStrings.OrderStatusDrivenCustomer;

                case OrderStatusEnum.OrderExecuted:
                    return LocalizationStrings.OrderStatusOrderExecuted;
                
                case OrderStatusEnum.OrderCanceled:
                case OrderStatusEnum.ExpiredOrder:
                    return LocalizationStrings.OrderStatusOrderCanceled;

                case OrderStatusEnum.OrderRejected:
                    return LocalizationStrings.OrderStatusOrderRejected;

                case OrderStatusEnum.None:
                default: 
                    return String.Empty;
            }
        }

        /// <summary>
        /// EndOrder and None have no reason text and return an empty string.
        /// </summary>
        public string Localize(OrderDeleteTypeEnum deleteType)
        {
            switch (deleteType)
            {
                case OrderDeleteTypeEnum.NoCar:
                    return LocalizationStrings.OrderDeleteTypeNoCar;

                case OrderDeleteTypeEnum.RefuseClient:
                    return LocalizationStrings.OrderDeleteTypeRefuseClient;

                case OrderDeleteTypeEnum.RefusedDriver:
                    return LocalizationStrings.OrderDeleteTypeRefusedDriver;

                case OrderDeleteTypeEnum.Miscount:
                    return LocalizationStrings.OrderDeleteTypeMiscount;

                case OrderDeleteTypeEnum.FalseOrder:
                    return LocalizationStrings.OrderDeleteTypeFalseOrder;

                case OrderDeleteTypeEnum.EndOrder:
                case OrderDeleteTypeEnum.None:
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Builds the travel-time text from a minute count. A value within 0.3 of zero gives an
        /// empty string, and a positive value under one minute gives the less-than-a-minute text.
        /// Any other value fills the MinInWayInfo format, with a colon as argument 0 and the
        /// minutes rounded to a whole number as argument 1. For example, 0.2 gives an empty string,
        /// 0.5 gives the less-than-a-minute text and 2.6 passes "3".
        /// </summary>
        public string MinInWayInfo(double min)
        {
            if (Math.Abs(min) < 0.3)
            {
                return String.Empty;
            }

            return min > 0 && min < 1 ? LocalizationStrings.MinInWayInfoLessOneMin : String.Format(LocalizationStrings.MinInWayInfo, ":", min.ToString("0"));
        }

        /// <summary>
        /// The four nested localizations are created once with the service, and each read returns
        /// the same instance.
        /// </summary>
        public ITariffInfoLocalization TariffInfo { get; } = new TariffInfoLocalization();
        public IUserDataLocalization UserData { get; } = new UserDataLocalization();

        public ILoginLocalization Login { get; } = new LoginLocalization();
        public IBusyLocalization  Busy  { get; } = new BusyLocalization();

        class TariffInfoLocalization : ITariffInfoLocalization
        {
            public string MinHeader => LocalizationStrings.MinHeader;
            public string SupplyCost => LocalizationStrings.SupplyCost;
            public string IncludeIdleMin => LocalizationStrings.IncludeIdleMin;
            public string IncludeKm => LocalizationStrings.IncludeKm;
            public string WaitingHeader => LocalizationStrings.WaitingHeader;
            public string FreeMin => LocalizationStrings.FreeMin;
            public string OneMinCost => LocalizationStrings.OneMinCost;
            public string InCityHeader => LocalizationStrings.InCityHeader;
            public string KmCost => LocalizationStrings.KmCost;
            public string OutCityHeader => LocalizationStrings.OutCityHeader;
        }

        class UserDataLocalization : IUserDataLocalization
        {
            public string PhoneNumber => LocalizationStrings.PhoneNumber;
            public string Name => LocalizationStrings.Name;
        }

        class LoginLocalization : ILoginLocalization
        {
            /// <summary>
            /// The login screen reads YourPhoneNumber, a different resource from the PhoneNumber
            /// that UserDataLocalization uses.
            /// </summary>
            public string PhoneNumber => LocalizationStrings.YourPhoneNumber;
            public string Login => LocalizationStrings.Login;
            public string SmsActivation => LocalizationStrings.SmsActivation;
            public string CodeFromSms => LocalizationStrings.SmsCode;
        }

        class BusyLocalization : IBusyLocalization
        {
            /// <summary>
            /// The busy text for login is the Login resource with three dots appended, built anew
            /// on each read.
            /// </summary>
            public string Login => $"{LocalizationStrings.Login}...";
            public string Saving => LocalizationStrings.Saving;
        }
    }
}
