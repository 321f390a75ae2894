/*
 * Holds one place picked for an order. The place can come from a street, a city object, a building
 * or a typed address, and a porch can be added. PointType picks one of these sources by a fixed
 * rank, and GetAddress and GetPoint read only that source. Setters raise change notifications
 * through the NotifyPropertyChanged base. Update copies another instance into this one, so views
 * bound to it refresh.
 */
using Model;
using Model.Abstract;
using System;
using System.Runtime.Serialization;

namespace MobileApp.Client.Model
{
    [DataContract]
    public class ClientMapObject : NotifyPropertyChanged
    {
        [DataMember(Name = "O")]
        public ClientObjectCityModel Object
        {
            get { return _object; }
            set
            {
                SetValue(ref _object, value);
                // IsEmpty is computed and has no field, so SetValue cannot announce it; raising it
                // here keeps bindings on IsEmpty current whenever a source changes.
                OnPropertyChanged(() => IsEmpty);
            }
        }
        ClientObjectCityModel _object;

        [DataMember(Name = "B")]
        public ClientBuildingModel Building
        {
            get { return _building; }
            set
            {
                SetValue(ref _building, value);
                OnPropertyChanged(() => IsEmpty);
            }
        }
        ClientBuildingModel _building;

        [DataMember(Name = "S")]
        public ClientStreetModel Street
        {
            get { return _street; }
            set
            {
                SetValue(ref _street, value);
                OnPropertyChanged(() => IsEmpty);
            }
        }
        ClientStreetModel _street;

        [DataMember(Name = "UA")]
        public string UserAddress
        {
            get { return _userAddress; }
            set
            {
                SetValue(ref _userAddress, value);
                OnPropertyChanged(() => IsEmpty);
            }
        }
        string _userAddress;

        [DataMember(Name = "P")]
        public string Porch
        {
            get { return _porch; }
            set
            {
                // Porch does not feed PointType, so unlike the other setters this one raises no
                // IsEmpty change.
                SetValue(ref _porch, value);
            }
        }
        string _porch;

        /// <summary>
        /// The rank is Street, then Object, then Building, then UserAddress. With Street and
        /// Building both set the type is Street. A UserAddress that is null or empty counts as
        /// unset, which can give None.
        /// </summary>
        [IgnoreDataMember]
        public MapPointType PointType =>
            Street != null ? MapPointType.Street :
            (Object != null ? MapPointType.Object :
            (Building != null ? MapPointType.Building :
            (!string.IsNullOrEmpty(UserAddress) ? MapPointType.UserAddress :
            MapPointType.None)));

        /// <summary>
        /// True only when all three objects are null and UserAddress is null or empty; a Porch
        /// alone does not make the place non-empty.
        /// </summary>
        [IgnoreDataMember]
        public bool IsEmpty => PointType == MapPointType.None;

        /// <summary>
        /// Text follows PointType, so with several sources set only the highest ranked one is
        /// shown. None yields an empty string, never null.
        /// </summary>
        public virtual string GetAddress()
        {
            switch (PointType)
            {
                case MapPointType.Object:
                    return Object.Name;

                case MapPointType.Building:
                    // For StreetName "Main" and Name "12" this gives "Main, 12"; a null StreetName
                    // gives ", 12", because interpolation writes null as empty.
                    return $"{Building.StreetName}, {Building.Name}";

                case MapPointType.Street:
                    return Street.Name;

                case MapPointType.UserAddress:
                    return UserAddress;

                case MapPointType.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// UserAddress and None have no coordinates and return a default WorldPoint, so callers
        /// cannot tell them from a real point by position alone.
        /// </summary>
        public WorldPoint GetPoint()
        {
            switch (PointType)
            {
                case MapPointType.Object:
                    return Object.Point;

                case MapPointType.Building:
                    return Building.Point;

                case MapPointType.Street:
                    return Street.Point;

                case MapPointType.None:
                case MapPointType.UserAddress:
                default:
                    return new WorldPoint();
            }
        }

        /// <summary>
        /// Copies every serialized member by assignment, so afterwards both instances share the
        /// same street, object and building references. Each setter raises its own notifications,
        /// and a null second throws NullReferenceException.
        /// </summary>
        public void Update(ClientMapObject second)
        {
            Building = second.Building;
            Object = second.Object;
            Street = second.Street;
            UserAddress = second.UserAddress;
            Porch = second.Porch;
        }
    }
}
