/*
 * Lists the order options of a CreateOrderViewModel as check boxes bound both ways to each
 * option's selection state. The adapter is built once in OnCreate and attached to the ListView
 * each time the view is created. Each row ties its check box to the model's IsSelected, writing
 * user changes into the model and copying model changes back onto the box, and drops the model
 * subscription when the row leaves the window.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Activities.Fragments.Dialogs;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.ViewModels;
using ReactiveUI;
using ReactiveUI.Extension.Selectable;

namespace MobileApp.Client.Android.Activities.Fragments
{
    public class OrderOptionsFragment : FragmentBase<CreateOrderViewModel>
    {
        private ReactiveAdapter<ISelectableModel<MobileApp.Model.OrderOptionMobile>> _adapter;
        private ListView _listView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Built in OnCreate rather than OnCreateView, so a recreated view reuses the same
            // adapter; it is disposed with the fragment.
            _adapter = ViewModel.OrderOptions.GetAdapter(GetItemTemplate).DisposeWith(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FOrderOptions, container, false);
            _listView = view.FindViewById<ListView>(Resource.Id.lvOptions);
            _listView.Adapter = _adapter;

            return view;
        }

        private View GetItemTemplate(int index, ISelectableModel<MobileApp.Model.OrderOptionMobile> selectableModel, View view)
        {
            // A fresh row is inflated every time and the passed-in view is ignored, so handlers
            // from an earlier item never stay on the row being shown.
            view = View.Inflate(Activity, Resource.Layout.LvItemOrderOption, null);

            var checkBox = view.FindViewById<CheckBox>(Resource.Id.chechbox);
            checkBox.Text = selectableModel.Model.Name;
            checkBox.Checked = selectableModel.IsSelected;
            checkBox.CheckedChange += (sender, args) =>
            {
                selectableModel.IsSelected = args.IsChecked;
            };

            // Keeps the box in step when IsSelected changes elsewhere, such as from the view
            // model.
            var dispose = selectableModel.ObservableForProperty(_ => _.IsSelected).Subscribe(change =>
            {
                checkBox.Checked = change.Value;
            });

            // Ends the model subscription when the row leaves the window; clearing the reference
            // means a later detach does not dispose it again.
            view.ViewDetachedFromWindow += (sender, args) =>
            {
                dispose?.Dispose();
                dispose = null;
            };

            return view;
        }
    }
}
