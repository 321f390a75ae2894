using System.Runtime.Serialization;

namespace Model
{
    /// <summary>
    /// Причина удаления/перемещения заказа (перемещение в этом же контексте - это удаление из текущего контекста и вставка в новый контекст)
    /// </summary>
    [DataContract]
    public enum OrderDeleteTypeEnum
    {
        /// <summary>
        /// Не указывать причину удаления/перемещения заказа
        /// </summary>
        [EnumMember]
        None = 0,
        /// <summary>
        /// Причина удаления заказа - не был найден ни один водитель(авто)
        /// </summary>
        [EnumMember]
        NoCar,
        /// <summary>
        /// Причина удаления заказа - отказался клиент
        /// </summary>
        [EnumMember]
        RefuseClient,
        /// <summary>
        /// Причина удаления заказа - отказался водитель
        /// </summary>
        [EnumMember]
        RefusedDriver,
        /// <summary>
        /// Причина удаления заказа - ошибка в расчетах
        /// </summary>
        [EnumMember]
        Miscount,
        /// <summary>
        /// Причина удаления заказа - ложный заказ
        /// </summary>
        [EnumMember]
        FalseOrder,
        /// <summary>
        /// Причина удаления заказа - заказ перехватил другой исполнитель (движения заказа из биржи)
        /// </summary>
        [EnumMember]
        WasTakenByAnotherPerformer,
        /// <summary>
        /// Причина удаления заказа - заказ был выгружен на другую биржу (перемщение в этом же контексте - это удаление с биржи и выгрузка на другую биржу)
        /// </summary>
        [EnumMember]
        WasExported,
        /// <summary>
        /// Причина удаления заказа - заказ завершен
        /// </summary>
        [EnumMember]
        EndOrder
    }
}
