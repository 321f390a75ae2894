/*
 * Shows a dialog with a seek bar for picking an added cost between zero and an upper limit, and
 * hands the choice back as a task. GetAddCost builds the dialog, GetCost shows it and returns the
 * task of a completion source, and OnDismiss completes that task with _addedcost. The OK button
 * copies the seek bar's value into _addedcost before dismissing, so Cancel or any other dismissal
 * yields the starting cost unchanged.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Controls;

namespace MobileApp.Client.Android.Activities.Fragments.Dialogs
{

    public class AddToOrderCostDialog : DialogFragmentBase
    {
        decimal _addedcost;
        readonly decimal _maxValue;
        readonly TaskCompletionSource<decimal> _costCompletionSource = new TaskCompletionSource<decimal>();

        AddToOrderCostDialog(Activity activity, decimal addedcost, decimal maxValue) : base(activity)
        {
            _addedcost = addedcost;
            // The limit is rounded up to a whole number, and zero becomes 1, so the divisions by
            // _maxValue below never divide by zero; for example 4.3 becomes 5.
            _maxValue = Math.Ceiling(maxValue);
            if (_maxValue == 0)
                _maxValue = 1;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DgAddCost, container, false);

            var addedCost = view.FindViewById<CostView>(Resource.Id.addedcost);
            addedCost.Cost = _addedcost;

            decimal cost = _addedcost;
            var seekBar = view.FindViewById<SeekBar>(Resource.Id.seekBar);
            // Two steps per unit give the slider half-unit resolution, so a limit of 5 gives Max
            // 10.
            seekBar.Max = 2 * (int)_maxValue;
            // With limit 5 and a starting cost of 2 this gives (int)(10 * 0.4) = 4, and a cost
            // above the limit is clamped to Max.
            var progress = (int)(seekBar.Max*(_addedcost / _maxValue));
            seekBar.Progress = Math.Min(seekBar.Max, progress);

            seekBar.ProgressChanged += (sender, args) =>
            {
                // Progress 3 of Max 10 with limit 5 gives 1.5; the handler is attached after the
                // initial progress is set, so the starting cost is kept unrounded until the user
                // moves the slider.
                cost = Math.Round(_maxValue * (args.Progress / (decimal)seekBar.Max), 1);
                addedCost.Cost = cost;
            };

            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Click += (sender, args) => Dismiss();

            var btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
            btnOk.Click += (sender, args) =>
            {
                _addedcost = cost;
                Dismiss();
            };

            return view;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // TrySetResult lets a repeated dismissal pass without throwing, since the task can
            // complete only once.
            _costCompletionSource.TrySetResult(_addedcost);
        }

        private Task<decimal> GetCost()
        {
            Show();

            return _costCompletionSource.Task;
        }

        public static Task<decimal> GetAddCost(Activity activity, decimal addedcost, decimal? maxValue)
        {
            var costDialog = new AddToOrderCostDialog(activity, addedcost, maxValue ?? 0);
            return costDialog.GetCost();
        }
    }
}
