/*
 * Shows a taxi type's name and tariff in a dialog. Callers get it through Create, which stores the
 * activity and the model. When the fragment builds its view, OnCreateView inflates the layout and
 * sets the name. If a tariff is present, it also copies the start price, the included minutes and
 * kilometres, the waiting terms, and the per-minute and per-kilometre prices into the matching
 * views.
 */
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Controls;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core;
using MobileApp.Client.Model;
using MobileApp.Model;
using ReactiveUI;
using System.Linq.Expressions;
using Android.Views;
using Android.OS;

namespace MobileApp.Client.Android.Activities.Fragments.Dialogs
{
    public class TariffInfoDialog : DialogFragmentBase
    {
        private readonly ClientTaxiTypeModel _clientTaxiTypeModel;

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private TariffInfoDialog(global::Android.App.Activity activity, ClientTaxiTypeModel clientTaxiTypeModel) : base(activity)
        {
            _clientTaxiTypeModel = clientTaxiTypeModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.layout_dialog_taxi_info, container, false);
            view.SetTextView(Resource.Id.txtDialogTaxiInfoName, _clientTaxiTypeModel.Name);
            var tariff = _clientTaxiTypeModel.TariffInfo;

            // Without a tariff only the name is filled; the tariff views keep their layout
            // contents.
            if (tariff is null)
                return view;

            var cvTariffStartPrice = view.FindViewById<CostView>(Resource.Id.cvTariffStartPrice);
            // These prices are cast to decimal for CostView.Cost, while PriceOutMin and PriceOutKm
            // below are assigned without a cast.
            cvTariffStartPrice.Cost = (decimal)tariff.StartPrice;

            var txtTariffMinInStartPrice = view.FindViewById<TextView>(Resource.Id.txtTariffMinInStartPrice);
            txtTariffMinInStartPrice.Text = tariff.MinInStartPrice.StringDouble();

            var txtTariffKmInStartPrice = view.FindViewById<TextView>(Resource.Id.txtTariffKmInStartPrice);
            txtTariffKmInStartPrice.Text = tariff.KmInStartPrice.StringDouble();

            var txtTariffWaitMinInStartPrice = view.FindViewById<TextView>(Resource.Id.txtTariffWaitMinInStartPrice);
            // Waiting minutes are formatted with StringInt, unlike the minute and kilometre counts
            // above, which use StringDouble.
            txtTariffWaitMinInStartPrice.Text = tariff.WaitMinInStartPrice.StringInt();

            var cvTariffPriceWaitMin = view.FindViewById<CostView>(Resource.Id.cvTariffPriceWaitMin);
            cvTariffPriceWaitMin.Cost = (decimal)tariff.PriceWaitMin;

            var cvTariffPriceMin = view.FindViewById<CostView>(Resource.Id.cvTariffPriceMin);
            cvTariffPriceMin.Cost = (decimal)tariff.PriceMin;

            var cvTariffPriceKm = view.FindViewById<CostView>(Resource.Id.cvTariffPriceKm);
            cvTariffPriceKm.Cost = (decimal)tariff.PriceKm;

            var cvTariffPriceOutMin = view.FindViewById<CostView>(Resource.Id.cvTariffPriceOutMin);
            cvTariffPriceOutMin.Cost = tariff.PriceOutMin;

            var cvTariffPriceOutKm = view.FindViewById<CostView>(Resource.Id.cvTariffPriceOutKm);
            cvTariffPriceOutKm.Cost = tariff.PriceOutKm;

            return view;
        }

        public static TariffInfoDialog Create(global::Android.App.Activity activity, ClientTaxiTypeModel clientTaxiTypeModel)
        {
            // The model is read only when OnCreateView runs, not here.
            return new TariffInfoDialog(activity, clientTaxiTypeModel);
        }
    }
}
