/*
 * Holds one order as the client sees it: status, driver, supply time, lateness, addresses, route
 * points and cost. The members whose setters go through SetValue raise change notifications from
 * the NotifyPropertyChanged base, so bound views follow server updates. Update, from IUpdateble,
 * copies the changing state of a newer instance into this one, so an existing object stays in
 * place while its values refresh.
 */
using Model;
using Model.Abstract;
using MobileApp.Model;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    [DataContract(Name = "COM")]
    public class ClientOrderModel : NotifyPropertyChanged, IUpdateble<ClientOrderModel>
    {
        [DataMember(Name = "OI")]
        public int Id
        {
            get { return _id; }
            set { SetValue(ref _id, value); }
        }
        private int _id;

        [DataMember(Name = "ISA")]
        public bool IsApprove
        {
            get { return _isApprove; }
            set { SetValue(ref _isApprove, value); }
        }
        private bool _isApprove;

        [DataMember(Name = "SI")]
        public OrderStatusEnum StatusId
        {
            get { return _statusId; }
            set { SetValue(ref _statusId, value); }
        }
        private OrderStatusEnum _statusId;

        [DataMember(Name = "DI")]
        public ClientDriverInfo DriverInfo
        {
            get { return _driverInfo; }
            set { SetValue(ref _driverInfo, value); }
        }
        private ClientDriverInfo _driverInfo;

        [DataMember(Name = "DS")]
        public DateTime? DateSupply
        {
            get { return _dateSupply; }
            set { SetValue(ref _dateSupply, value); }
        }
        /// <summary>
        /// Nullable, so an order with no supply time set carries no value rather than a default
        /// date.
        /// </summary>
        private DateTime? _dateSupply;

        [DataMember(Name = "LM")]
        public int LateMinutes
        {
            get { return _lateMinutes; }
            set { SetValue(ref _lateMinutes, value); }
        }
        private int _lateMinutes;

        [DataMember(Name = "AF")]
        public string AddressFrom
        {
            get { return _addressFrom; }
            set { SetValue(ref _addressFrom, value); }
        }
        private string _addressFrom;

        [DataMember(Name = "AT")]
        public string AddressTo
        {
            get { return _addressTo; }
            set { SetValue(ref _addressTo, value); }
        }
        private string _addressTo;

        /// <summary>
        /// Serialized under the full key "Points", unlike the abbreviated keys around it, so the
        /// JSON must use that exact name.
        /// </summary>
        [DataMember(Name = "Points")]
        public List<PointWithAddress> OrderPoints
        {
            get { return _orderPoints; }
            // Adding to or removing from the current list never passes through this setter, so
            // only assigning a new list can raise a change.
            set { SetValue(ref _orderPoints, value); }
        }
        private List<PointWithAddress> _orderPoints;

        [DataMember(Name = "C")]
        public decimal Cost
        {
            get { return _cost; }
            set { SetValue(ref _cost, value); }
        }
        private decimal _cost;

        /// <summary>
        /// This member and the ones below are plain auto-properties. They raise no change
        /// notifications, and Update does not copy them, so they keep the values they were first
        /// deserialized with.
        /// </summary>
        [DataMember(Name = "IPO", IsRequired = false)]
        public bool IsPreOrder { get; set; }

        [DataMember(Name = "OP", IsRequired = false)]
        public OrderOptionEnum Options { get; set; }

        [DataMember(Name = "DT", IsRequired = false)]
        public OrderDeleteTypeEnum? DeleteType { get; set; }

        [DataMember(Name = "DC", IsRequired = false)]
        public DateTime? DateCreate { get; set; }

        [DataMember(Name = "DCL", IsRequired = false)]
        public DateTime? DateClose { get; set; }

        [DataMember(Name = "DD", IsRequired = false)]
        public DateTime? DateDelete { get; set; }

        [DataMember(Name = "CB", IsRequired = false)]
        public OrderCreator CreatedBy { get; set; }

        /// <summary>
        /// Copies nine members; Id and the auto-properties after Cost stay as they were. Afterwards
        /// DriverInfo and OrderPoints are shared by reference with newVal, and a null newVal throws
        /// NullReferenceException.
        /// </summary>
        public void Update(ClientOrderModel newVal)
        {
            IsApprove = newVal.IsApprove;
            StatusId = newVal.StatusId;
            DriverInfo = newVal.DriverInfo;
            DateSupply = newVal.DateSupply;
            LateMinutes = newVal.LateMinutes;
            Cost = newVal.Cost;
            AddressTo = newVal.AddressTo;
            AddressFrom = newVal.AddressFrom;
            OrderPoints = newVal.OrderPoints;
        }
    }
}
