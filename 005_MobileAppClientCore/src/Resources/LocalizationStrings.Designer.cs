namespace MobileApp.Client.Core.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   Класс типа ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан пакетом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LocalizationStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationStrings() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                #pragma warning disable CA1416
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MobileApp.Client.Core.Resources.LocalizationStrings", typeof(LocalizationStrings).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
                #pragma warning restore CA1416
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительная мотивация.
        /// </summary>
        internal static string AdditionalDriverMotivation {
            get {
                return ResourceManager.GetString("AdditionalDriverMotivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стоимость.
        /// </summary>
        internal static string AddOrderCost {
            get {
                return ResourceManager.GetString("AddOrderCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес старта.
        /// </summary>
        internal static string AddressFrom {
            get {
                return ResourceManager.GetString("AddressFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск адреса&quot;.
        /// </summary>
        internal static string AddressSearch {
            get {
                return ResourceManager.GetString("AddressSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес финиша.
        /// </summary>
        internal static string AddressTo {
            get {
                return ResourceManager.GetString("AddressTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось позвонить..
        /// </summary>
        internal static string CallFail {
            get {
                return ResourceManager.GetString("CallFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить заказ.
        /// </summary>
        internal static string CancelOrder {
            get {
                return ResourceManager.GetString("CancelOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы действительно хотите отменить данный заказ ?.
        /// </summary>
        internal static string CancelOrderQ {
            get {
                return ResourceManager.GetString("CancelOrderQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменить.
        /// </summary>
        internal static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Закрыть.
        /// </summary>
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время закрытия.
        /// </summary>
        internal static string CloseTime {
            get {
                return ResourceManager.GetString("CloseTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Осуществляется соединение с сервером. Пожалуйста, подождите..
        /// </summary>
        internal static string Connecting {
            get {
                return ResourceManager.GetString("Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать.
        /// </summary>
        internal static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создан.
        /// </summary>
        internal static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время создания.
        /// </summary>
        internal static string CreateTime {
            get {
                return ResourceManager.GetString("CreateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подождите пока создается заказ.
        /// </summary>
        internal static string CreatingOrder {
            get {
                return ResourceManager.GetString("CreatingOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Водитель прибыл.
        /// </summary>
        internal static string DriverIsWaiting {
            get {
                return ResourceManager.GetString("DriverIsWaiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменить.
        /// </summary>
        internal static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Войти.
        /// </summary>
        internal static string Enter {
            get {
                return ResourceManager.GetString("Enter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Введите адрес, который хотите найти.
        /// </summary>
        internal static string EnterAddressForSearch {
            get {
                return ResourceManager.GetString("EnterAddressForSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен.
        /// </summary>
        internal static string Executed {
            get {
                return ResourceManager.GetString("Executed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Бесплатный минут.
        /// </summary>
        internal static string FreeMin {
            get {
                return ResourceManager.GetString("FreeMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Бесплатное время ожидания.
        /// </summary>
        internal static string FreeMinutes {
            get {
                return ResourceManager.GetString("FreeMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор начальной точки.
        /// </summary>
        internal static string FromPoint {
            get {
                return ResourceManager.GetString("FromPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Откуда.
        /// </summary>
        internal static string FromQ {
            get {
                return ResourceManager.GetString("FromQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перейти.
        /// </summary>
        internal static string Go {
            get {
                return ResourceManager.GetString("Go", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перейти к заказу.
        /// </summary>
        internal static string GoToOrder {
            get {
                return ResourceManager.GetString("GoToOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В городе.
        /// </summary>
        internal static string InCity {
            get {
                return ResourceManager.GetString("InCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительная стоимость.
        /// </summary>
        internal static string InCityHeader {
            get {
                return ResourceManager.GetString("InCityHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вкл. простоя мин.
        /// </summary>
        internal static string IncludeDowntimeMin {
            get {
                return ResourceManager.GetString("IncludeDowntimeMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вкл. ожидания мин.
        /// </summary>
        internal static string IncludeIdleMin {
            get {
                return ResourceManager.GetString("IncludeIdleMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вкл. км.
        /// </summary>
        internal static string IncludeKm {
            get {
                return ResourceManager.GetString("IncludeKm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стоимость заказа.
        /// </summary>
        internal static string KmCost {
            get {
                return ResourceManager.GetString("KmCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка истории заказов.
        /// </summary>
        internal static string LoadingOrdersHistory {
            get {
                return ResourceManager.GetString("LoadingOrdersHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузить еще.
        /// </summary>
        internal static string LoadMore {
            get {
                return ResourceManager.GetString("LoadMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Login.
        /// </summary>
        internal static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Меню.
        /// </summary>
        internal static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оператор.
        /// </summary>
        internal static string MenuDispatcher {
            get {
                return ResourceManager.GetString("MenuDispatcher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Активные заказы.
        /// </summary>
        internal static string MenuOrdersActive {
            get {
                return ResourceManager.GetString("MenuOrdersActive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на История заказов.
        /// </summary>
        internal static string MenuOrdersHistory {
            get {
                return ResourceManager.GetString("MenuOrdersHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные заказчика.
        /// </summary>
        internal static string MenuUserData {
            get {
                return ResourceManager.GetString("MenuUserData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минек..
        /// </summary>
        internal static string MinHeader {
            get {
                return ResourceManager.GetString("MinHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальная.
        /// </summary>
        internal static string Minimal {
            get {
                return ResourceManager.GetString("Minimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мин. в пути{0} &lt;{1}&gt;.
        /// </summary>
        internal static string MinInWayInfo {
            get {
                return ResourceManager.GetString("MinInWayInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мене одной минуты.
        /// </summary>
        internal static string MinInWayInfoLessOneMin {
            get {
                return ResourceManager.GetString("MinInWayInfoLessOneMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя.
        /// </summary>
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий к заказу.
        /// </summary>
        internal static string NotesForOrder {
            get {
                return ResourceManager.GetString("NotesForOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ок.
        /// </summary>
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минута.
        /// </summary>
        internal static string OneMinCost {
            get {
                return ResourceManager.GetString("OneMinCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Опции.
        /// </summary>
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ.
        /// </summary>
        internal static string Order {
            get {
                return ResourceManager.GetString("Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ оказался отменен оператором.
        /// </summary>
        internal static string OrderCanceledByDispatcher {
            get {
                return ResourceManager.GetString("OrderCanceledByDispatcher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ был закрыт оператором, как выполненный.
        /// </summary>
        internal static string OrderClosedByDispatcherAsExecuted {
            get {
                return ResourceManager.GetString("OrderClosedByDispatcherAsExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Липовый заказ.
        /// </summary>
        internal static string OrderDeleteTypeFalseOrder {
            get {
                return ResourceManager.GetString("OrderDeleteTypeFalseOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошиблись с заказом.
        /// </summary>
        internal static string OrderDeleteTypeMiscount {
            get {
                return ResourceManager.GetString("OrderDeleteTypeMiscount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Машина не подходит.
        /// </summary>
        internal static string OrderDeleteTypeNoCar {
            get {
                return ResourceManager.GetString("OrderDeleteTypeNoCar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Клиент отказался.
        /// </summary>
        internal static string OrderDeleteTypeRefuseClient {
            get {
                return ResourceManager.GetString("OrderDeleteTypeRefuseClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Водитель отказался.
        /// </summary>
        internal static string OrderDeleteTypeRefusedDriver {
            get {
                return ResourceManager.GetString("OrderDeleteTypeRefusedDriver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ выполнен.
        /// </summary>
        internal static string OrderExecuted {
            get {
                return ResourceManager.GetString("OrderExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Опции заказа.
        /// </summary>
        internal static string OrderOptions {
            get {
                return ResourceManager.GetString("OrderOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Водитель едет к клиенту.
        /// </summary>
        internal static string OrderStatusDrivenCustomer {
            get {
                return ResourceManager.GetString("OrderStatusDrivenCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Водитель снимается.
        /// </summary>
        internal static string OrderStatusDriverFilmed {
            get {
                return ResourceManager.GetString("OrderStatusDriverFilmed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информирование клиента водителя позвонить..
        /// </summary>
        internal static string OrderStatusInformedCustomer {
            get {
                return ResourceManager.GetString("OrderStatusInformedCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Требуется подтверждения заказа.
        /// </summary>
        internal static string OrderStatusNeedConfirm {
            get {
                return ResourceManager.GetString("OrderStatusNeedConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый заказ.
        /// </summary>
        internal static string OrderStatusNewOrder {
            get {
                return ResourceManager.GetString("OrderStatusNewOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ отменен водителем.
        /// </summary>
        internal static string OrderStatusOrderCanceled {
            get {
                return ResourceManager.GetString("OrderStatusOrderCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ выполнен..
        /// </summary>
        internal static string OrderStatusOrderExecuted {
            get {
                return ResourceManager.GetString("OrderStatusOrderExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ отменен.
        /// </summary>
        internal static string OrderStatusOrderRejected {
            get {
                return ResourceManager.GetString("OrderStatusOrderRejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Принять заказ..
        /// </summary>
        internal static string OrderStatusTakeОrder {
            get {
                return ResourceManager.GetString("OrderStatusTakeОrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Клиента ждут.
        /// </summary>
        internal static string OrderStatusWaitingCustomer {
            get {
                return ResourceManager.GetString("OrderStatusWaitingCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Водитель прибыл.
        /// </summary>
        internal static string OrderStatusWentToCustomer {
            get {
                return ResourceManager.GetString("OrderStatusWentToCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ был отменен.
        /// </summary>
        internal static string OrderWasCanceled {
            get {
                return ResourceManager.GetString("OrderWasCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на За город.
        /// </summary>
        internal static string OutCity {
            get {
                return ResourceManager.GetString("OutCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на За границу.
        /// </summary>
        internal static string OutCityHeader {
            get {
                return ResourceManager.GetString("OutCityHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль.
        /// </summary>
        internal static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер телефона.
        /// </summary>
        internal static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста подождите.
        /// </summary>
        internal static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цена за км.
        /// </summary>
        internal static string PriceKm {
            get {
                return ResourceManager.GetString("PriceKm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цена за минут.
        /// </summary>
        internal static string PriceMinute {
            get {
                return ResourceManager.GetString("PriceMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цена подачи.
        /// </summary>
        internal static string PriceSupply {
            get {
                return ResourceManager.GetString("PriceSupply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Причина.
        /// </summary>
        internal static string Reason {
            get {
                return ResourceManager.GetString("Reason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить.
        /// </summary>
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохраняем ваш заказ. Пожалуйста, подождите.
        /// </summary>
        internal static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ищем для вас наиболее подходящий автомобиль. Время ожидания будет зависеть от занятости автомобилей. Пожалуйста, подождите.
        /// </summary>
        internal static string SearchForCar {
            get {
                return ResourceManager.GetString("SearchForCar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать номер.
        /// </summary>
        internal static string SelectNumber {
            get {
                return ResourceManager.GetString("SelectNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сообщение с кодом активации.
        /// </summary>
        internal static string SmsActivation {
            get {
                return ResourceManager.GetString("SmsActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код из СМС.
        /// </summary>
        internal static string SmsCode {
            get {
                return ResourceManager.GetString("SmsCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус.
        /// </summary>
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        internal static string SupplyAddress {
            get {
                return ResourceManager.GetString("SupplyAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цена подачи.
        /// </summary>
        internal static string SupplyCost {
            get {
                return ResourceManager.GetString("SupplyCost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Куда.
        /// </summary>
        internal static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на К заказу.
        /// </summary>
        internal static string ToOrder {
            get {
                return ResourceManager.GetString("ToOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор конечной точки.
        /// </summary>
        internal static string ToPoint {
            get {
                return ResourceManager.GetString("ToPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Куда.
        /// </summary>
        internal static string ToQ {
            get {
                return ResourceManager.GetString("ToQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление данных. Пожалуйста, подождите..
        /// </summary>
        internal static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время ожидания.
        /// </summary>
        internal static string WaitingHeader {
            get {
                return ResourceManager.GetString("WaitingHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительное время ожидания.
        /// </summary>
        internal static string Waitings {
            get {
                return ResourceManager.GetString("Waitings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У вас уже имеется оформленный заказ.
        /// </summary>
        internal static string YouAlreadyHaveOrderCreateNewQuestion {
            get {
                return ResourceManager.GetString("YouAlreadyHaveOrderCreateNewQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказы от вас не принимаются..
        /// </summary>
        internal static string YouAreBanned {
            get {
                return ResourceManager.GetString("YouAreBanned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ваш телефон.
        /// </summary>
        internal static string YourPhoneNumber {
            get {
                return ResourceManager.GetString("YourPhoneNumber", resourceCulture);
            }
        }
    }
}
