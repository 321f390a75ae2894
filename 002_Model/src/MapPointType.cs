using System;

namespace Model
{
    /// <summary>
    /// None is 0; Sector has no helper in MapPointTypeExtension.
    /// </summary>
    public enum MapPointType
    {
        None,

        Object,         // Объект
        Building,       // Дом
        Street,         // Улица
        Sector,         // Сектор на карте
        UserAddress     // Свой (собственноручно введенный) адрес
    }
}
