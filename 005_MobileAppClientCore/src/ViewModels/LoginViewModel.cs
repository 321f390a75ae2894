/*
 * Handles phone-number login. The constructor wires validation and two commands, then at once
 * tries to log in with the phone number kept in storage. LoginCommand is enabled only while the
 * number passes the digit check, and LoginWithSmsCodeCommand only while an SMS code is entered;
 * both end in IWorkflowStateProvider.Login under a busy indicator. The class also reads and writes
 * the stored app language.
 */
using System.Windows.Input;
using System;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MobileApp.Client.Core.Cache;
using MobileApp.Client.Core.StateProvider;
using ReactiveUI;
using Splat;

namespace MobileApp.Client.Core.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private string _phoneNumber;
        private bool _isPhoneNumberValid;
        private string _smsCode;
        private readonly IWorkflowStateProvider _workflowStateProvider;
        private readonly IStorage _storage;

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => this.RaiseAndSetIfChanged(ref _phoneNumber, value);
        }

        public bool IsPhoneNumberValid
        {
            get => _isPhoneNumberValid;
            private set => this.RaiseAndSetIfChanged(ref _isPhoneNumberValid, value);
        }

        public ICommand LoginCommand { get; }

        public string SmsCode
        {
            get => _smsCode;
            set => this.RaiseAndSetIfChanged(ref _smsCode, value);
        }

        public ICommand LoginWithSmsCodeCommand { get; set; }

        public LoginViewModel(IWorkflowStateProvider workflowStateProvider, IStorage storage)
        {
            _workflowStateProvider = workflowStateProvider;
            _storage = storage;

            {
                // The pattern is unanchored, so any run of 6 to 13 digits passes: "+7 (999)
                // 1234567" matches on its last seven digits, while "12-34-56" does not.
                var phoneNumberRegex = new Regex(@"\d{6,13}");
                this.WhenAnyValue(_ => _.PhoneNumber).Subscribe(a =>
                {
                    IsPhoneNumberValid = !string.IsNullOrEmpty(a) && phoneNumberRegex.IsMatch(a);
                }).DisposeWith(this);

                LoginCommand = ReactiveCommand.Create(Login, this.WhenAnyValue(_ => _.IsPhoneNumberValid));
                LoginWithSmsCodeCommand = ReactiveCommand.Create(LoginWithSmsCode, this.WhenAnyValue(_ => _.SmsCode, (smsCode) => !string.IsNullOrEmpty(smsCode)));
            }

            // Called from the constructor as async void, so the constructor returns before the
            // stored number is loaded.
            TryLogin();
        }

        /// <summary>
        /// An empty stored number makes Login return false without calling the provider. Errors
        /// here are not observed by any caller.
        /// </summary>
        private async void TryLogin()
        {
            PhoneNumber = await _storage.PhoneNumber.Get();
            await Login();
        }

        /// <summary>
        /// Both the number and the code must be non-empty; the provider's result is returned as the
        /// command's result.
        /// </summary>
        private async Task<bool> LoginWithSmsCode()
        {
            if (string.IsNullOrEmpty(PhoneNumber)) return false;
            if (string.IsNullOrEmpty(SmsCode)) return false;
            
            using (MakeBusy(Localization.Busy.Login))
            {
                return await _workflowStateProvider.Login(PhoneNumber, SmsCode);
            }
        }

        private async Task<bool> Login()
        {
            if (string.IsNullOrEmpty(PhoneNumber))
                return false;
            
            using (MakeBusy(Localization.Busy.Login))
            {
                return await _workflowStateProvider.Login(PhoneNumber);
            }
        }

        /// <summary>
        /// Falls back to "ru" when nothing is stored.
        /// </summary>
        public async Task<string> GetLanguage()
        {
            string languageShortName = await _storage.AppLanguageShortName.Get();
            if (string.IsNullOrEmpty(languageShortName))
                return "ru";

            return languageShortName;
        }

        public Task SetLanguage(string language)
        {
            return _storage.AppLanguageShortName.Set(language);
        }
    }
}
