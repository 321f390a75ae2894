/*
 * Builds the order form on the view model's lists and properties. The adapters are made in
 * OnCreate, which runs before OnCreateView attaches them to the list views. They are disposed with
 * the fragment. Clicks, dialogs and row templates write straight to view model properties or run
 * its commands. Subscriptions on those properties redraw the cost views, the notes text and the
 * taxi type rows, and show any error message in a dialog.
 */
using System;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Activities.Fragments.Dialogs;
using MobileApp.Client.Android.Controls;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.ViewModels;
using MobileApp.Client.Model;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities.Fragments
{
    /// <summary>
    /// Order creation: the order points, the taxi type, the estimated cost, notes, added cost and
    /// the create button; the options live in OrderOptionsFragment on the same view model.
    /// </summary>
    public class CreateOrderFragment : FragmentBase<CreateOrderViewModel>
    {
        /// <summary>
        /// Created once per fragment in OnCreate; each one redraws its list when the underlying
        /// ReactiveList changes.
        /// </summary>
        private ReactiveAdapter<ClientMapObject> _pointsAdapter;
        private ReactiveAdapter<ClientTaxiTypeModel> _taxiTypesAdapter;
        private CostView _preCost;
        private CostView _addedCost;
        private TextView _notes;
        private Button _createOrderButton;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _pointsAdapter = ViewModel.OrderPoints.GetAdapter(GetPointTemplate).DisposeWith(this);
            _taxiTypesAdapter = ViewModel.TaxiTypes.GetAdapter(GetTaxiTypeTemplate).DisposeWith(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FCreateOrder, container, false);
            var localization = ViewModel.Localization;

            var lvPoints = view.FindViewById<ListView>(Resource.Id.lvOrderPoints);
            lvPoints.Adapter = _pointsAdapter;
            // A tap on a point opens the address screen for it; the chosen address replaces it.
            lvPoints.ItemClick += (sender, args) => ViewModel.SetAddressCommand.Execute(ViewModel.OrderPoints[args.Position]);

            var lvTaxiTypes = view.FindViewById<ListView>(Resource.Id.lvTaxiTypes);
            lvTaxiTypes.Adapter = _taxiTypesAdapter;
            // A row tap and a tap on the row's radio button both set the same property.
            lvTaxiTypes.ItemClick += (sender, args) => ViewModel.SelectedTaxiType = ViewModel.TaxiTypes[args.Position];
            // Rows are redrawn so only the selected type shows as checked.
            ViewModel.WhenAnyValue(a => a.SelectedTaxiType)
                .Subscribe(_ => _taxiTypesAdapter.NotifyDataSetChanged())
                .DisposeWith(this);

            _preCost = view.FindViewById<CostView>(Resource.Id.cvPreCost);
            // Without an estimate the cost view is hidden rather than showing zero.
            ViewModel.WhenAnyValue(a => a.PreCost)
                .Subscribe(cost =>
                {
                    // A null estimate still gives the view a value of 0; Invisible, unlike Gone,
                    // keeps its space in the layout.
                    _preCost.Cost = cost ?? 0;
                    _preCost.Visibility = cost.HasValue ? ViewStates.Visible : ViewStates.Invisible;
                })
                .DisposeWith(this);

            _addedCost = view.FindViewById<CostView>(Resource.Id.cvAddedCost);
            ViewModel.WhenAnyValue(a => a.AddedCost)
                .Subscribe(cost => _addedCost.Cost = cost)
                .DisposeWith(this);

            _notes = view.FindViewById<TextView>(Resource.Id.textNotes);
            // One way only: the text view shows the notes, and the dialog below is the only place
            // they change.
            this.OneWayBind(ViewModel, a => a.Notes, a => a._notes.Text).DisposeWith(this);

            var notesButton = view.FindViewById<Button>(Resource.Id.btnNotes);
            notesButton.Text = localization.OrderNotes;
            // The dialog completes with the old notes on cancel, so the value is always written
            // back.
            notesButton.Click += async (sender, args) =>
                ViewModel.Notes = await OrderNotesDialog.GetNotes(Activity, ViewModel.Notes);

            var addCostButton = view.FindViewById<Button>(Resource.Id.btnAddCost);
            addCostButton.Text = localization.AddToCost;
            // The dialog gets the current added cost and the estimate, and whatever it returns is
            // written to AddedCost.
            addCostButton.Click += async (sender, args) =>
                ViewModel.AddedCost = await AddToOrderCostDialog.GetAddCost(Activity, ViewModel.AddedCost, ViewModel.PreCost);

            _createOrderButton = view.FindViewById<Button>(Resource.Id.btnCreateOrder);
            _createOrderButton.Text = localization.Create;
            // The button follows the command's can-execute state and runs the command on a tap.
            this.BindCommand(ViewModel, a => a.CreateOrderCommand, a => a._createOrderButton).DisposeWith(this);

            // A failed create reports its error through ErrorMessage.
            ViewModel.WhenAnyValue(a => a.ErrorMessage)
                .Where(message => !string.IsNullOrEmpty(message))
                .Subscribe(message => Activity.ShowMessage(message, null, localization.Ok))
                .DisposeWith(this);

            return view;
        }

        private View GetPointTemplate(int index, ClientMapObject point, View view)
        {
            // A new row each time, ignoring the recycled view; reusing it would add a second Click
            // handler to the same button, and one tap would remove two points.
            view = View.Inflate(Activity, Resource.Layout.LvItemOrderPoint, null);
            view.SetTextView(Resource.Id.textAddress, point.GetAddress());

            // Placeholders (pickup and next destination) have no remove button.
            var removeButton = view.FindViewById<ImageButton>(Resource.Id.btnRemovePoint);
            // The view model decides per point whether the point can be removed.
            removeButton.Visibility = ViewModel.CanRemoveOrderPoint(point) ? ViewStates.Visible : ViewStates.Gone;
            removeButton.Click += (sender, args) => ViewModel.RemoveAddressCommand.Execute(point);

            return view;
        }

        private View GetTaxiTypeTemplate(int index, ClientTaxiTypeModel taxiType, View view)
        {
            // Also inflated fresh, so each radio and info button has only the handlers for its own
            // taxi type.
            view = View.Inflate(Activity, Resource.Layout.LvItemTaxiType, null);

            var radioButton = view.FindViewById<RadioButton>(Resource.Id.rbTaxiType);
            radioButton.Text = taxiType.Name;
            // Only the selected type is checked; the NotifyDataSetChanged on SelectedTaxiType
            // redraws the other rows unchecked.
            radioButton.Checked = taxiType == ViewModel.SelectedTaxiType;
            radioButton.Click += (sender, args) => ViewModel.SelectedTaxiType = taxiType;

            var infoButton = view.FindViewById<ImageButton>(Resource.Id.btnTariffInfo);
            infoButton.Click += (sender, args) => TariffInfoDialog.Create(Activity, taxiType).Show();

            return view;
        }
    }
}
