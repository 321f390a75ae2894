/*
 * Holds one dispatcher phone number with an optional description as a data contract whose members
 * serialize under the short names N and D. Both setters go through the base class's SetValue, so
 * changes raise property-change notifications.
 */
using System.Runtime.Serialization;
using Model.Abstract;

namespace Model
{
    [DataContract]
    public class DispatcherPhoneNumber : NotifyPropertyChanged
    {
        private string _number;
        private string _description;

        /// <summary>
        /// Телефонный номер диспетчера
        /// </summary>
        [DataMember(Name = "N")]
        public string Number
        {
            get { return _number; }
            set
            {
                SetValue(ref _number, value);
            }
        }
        /// <summary>
        /// Описание телефонного номера диспетчера
        /// </summary>
        [DataMember(Name = "D")]
        public string Description
        {
            get { return _description; }
            set
            {
                SetValue(ref _description, value);
            }
        }

        /// <summary>
        /// Appends the description in parentheses only when it is non-empty, so 100 with Night
        /// gives "100 (Night)". Otherwise it returns just the number, which may itself be null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.Description))
                return string.Format("{0} ({1})", this.Number, this.Description);

            return Number;
        }
    }
}
