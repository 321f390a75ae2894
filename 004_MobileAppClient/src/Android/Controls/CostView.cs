/*
 * A text view whose Cost setter stores the amount and rewrites the text as the number followed by
 * the currency string resource.
 */
using Android.Content;
using Android.Util;
using Android.Widget;

namespace MobileApp.Client.Android.Controls
{
    /// <summary>
    /// A sum of money with the currency sign, e.g. "150.5 ₽".
    /// </summary>
    public class CostView : TextView
    {
        private decimal _cost;

        public CostView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Set through the property, so a new view shows "0" with the currency from the start,
            // not an empty text.
            Cost = 0;
        }

        public decimal Cost
        {
            get => _cost;
            set
            {
                _cost = value;
                // "0.##" drops trailing zeros: 150.50 gives "150.5" and 150 gives "150"; the
                // decimal separator follows the current culture.
                Text = $"{value:0.##} {Context.GetString(Resource.String.Currency)}";
            }
        }
    }
}
