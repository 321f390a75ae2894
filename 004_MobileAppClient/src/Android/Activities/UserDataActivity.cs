/*
 * Edits the user's profile through view model bindings. The phone number is shown one way, and the
 * name is bound both ways. Save and Change run view model commands, and the screen closes when
 * CloseViewCommand fires.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Core.ViewModels;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities
{
    /// <summary>
    /// The user's profile: the phone number, which only a new login changes, and the editable
    /// name, saved on the server.
    /// </summary>
    [Activity(Label = "@string/UserData", ParentActivity = typeof(MainActivity))]
    public class UserDataActivity : AppCompatActivityBase<UserDataViewModel>
    {
        private TextView _phoneNumber;
        private EditText _name;
        private Button _saveButton;
        private Button _editPhoneNumberButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            DisposeWithThis(ViewModel);
            SetContentView(Resource.Layout.UserDataActivity);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            var localization = ViewModel.Localization;

            // Label texts come from the view model's localization, not from layout resources.
            FindViewById<TextView>(Resource.Id.labelPhoneNumber).Text = localization.UserData.PhoneNumber;
            FindViewById<TextView>(Resource.Id.labelName).Text = localization.UserData.Name;

            _phoneNumber = FindViewById<TextView>(Resource.Id.textPhoneNumber);
            // Read only here; the view model supplies the value, and EditPhoneNumberCommand is the
            // way to change it.
            this.OneWayBind(ViewModel, a => a.PhoneNumber, a => a._phoneNumber.Text).DisposeWith(this);

            _name = FindViewById<EditText>(Resource.Id.editName);
            // Two-way: each edit updates ViewModel.Name, which is what the Save command's
            // can-execute state depends on.
            this.Bind(ViewModel, a => a.Name, a => a._name.Text).DisposeWith(this);

            // Save is enabled only while the name differs from the stored one.
            _saveButton = FindViewById<Button>(Resource.Id.btnSave);
            _saveButton.Text = localization.Save;
            this.BindCommand(ViewModel, a => a.SaveCommand, a => a._saveButton).DisposeWith(this);

            _editPhoneNumberButton = FindViewById<Button>(Resource.Id.btnEditPhoneNumber);
            _editPhoneNumberButton.Text = localization.Change;
            // The button follows EditPhoneNumberCommand's can-execute state and runs it on a tap.
            this.BindCommand(ViewModel, a => a.EditPhoneNumberCommand, a => a._editPhoneNumberButton).DisposeWith(this);

            // A successful save closes the screen.
            ViewModel.CloseViewCommand.Subscribe(_ => Finish()).DisposeWith(this);
        }
    }
}
