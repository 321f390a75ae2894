using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Members are implicitly numbered from None = 0, so inserting a member shifts the value of
    /// every later one and breaks stored or exchanged numbers. OrderExecuted, OrderCanceled and
    /// OrderRejected are the closing states; DriverFilmed was appended after them. The member
    /// TakeОrder is spelled with a Cyrillic О, so it must be typed or referenced exactly as
    /// declared.
    /// </summary>
    [DataContract]
    public enum OrderStatusEnum
    {
        /// <summary>
        /// Неинициализированный заказ.
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Новый заказ.
        /// </summary>
        [EnumMember]
        NewOrder,
        /// <summary>
        /// Такси принял заказ.
        /// </summary>
        [EnumMember]
        TakeОrder,
        /// <summary>
        /// Заказ ждет подтверждения исполнителя
        /// </summary>
        [EnumMember]
        NeedConfirm,
        /// <summary>
        /// Такси "В пути по вызову".
        /// </summary>
        [EnumMember]
        WentToCustomer,
        /// <summary>
        /// Такси "Ждет клиента" в точке подачи
        /// </summary>
        [EnumMember]
        WaitingCustomer,
        /// <summary>
        /// Оповестили и ждем клиента (для предварительных заказов; не путать с "Кнопка I клавиатуры водителя / 
        /// Приехал к клиенту и ждет
        /// </summary>
        [EnumMember]
        InformedCustomer,
        /// <summary>
        /// Такси с пассажиром отправилось по назначению
        /// </summary>
        [EnumMember]
        DrivenCustomer,
        /// <summary>
        /// Заказ закрыт с фиксацией выполнения
        /// </summary>
        [EnumMember]
        OrderExecuted,
        /// <summary>
        /// Заказ закрыт с фиксацией процесса отмены
        /// </summary>
        [EnumMember]
        OrderCanceled,
        /// <summary>
        /// Заказ закрыт с фиксацией отказа
        /// </summary>
        [EnumMember]
        OrderRejected,
        /// <summary>
        /// Машина на месте куда попадёт пассажир!
        /// </summary>
        [EnumMember]
        DriverFilmed,
        /// <summary>
        /// Заказ просрочен: диспетчер ищет для него водителя
        /// </summary>
        [EnumMember]
        ExpiredOrder,
        /// <summary>
        /// Ошибка движения
        /// </summary>
        [EnumMember]
        MotionError
    }
}
