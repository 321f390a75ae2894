/*
 * Shows the SMS-code step of login, binding the code field to SmsCode and the enter button to
 * LoginWithSmsCodeCommand of a LoginViewModel. The Activity attribute names LoginActivity as the
 * parent for up navigation.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Core.ViewModels;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities
{
    [Activity(Label = "@string/SmsActivation", ParentActivity = typeof(LoginActivity))]
    public class LoginSmsActivationActivity : AppCompatActivityBase<LoginViewModel>
    {
        private EditText _smsCode;
        private Button _enterButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.loginSmsActivation);

            _enterButton = FindViewById<Button>(Resource.Id.enterButton);
            this.BindCommand(ViewModel, a => a.LoginWithSmsCodeCommand, a => a._enterButton);

            _smsCode = FindViewById<EditText>(Resource.Id.smsCode);
            this.Bind(ViewModel, a => a.SmsCode, a => a._smsCode.Text);
        }
    }
}
