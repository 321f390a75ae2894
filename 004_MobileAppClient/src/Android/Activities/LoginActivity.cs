/*
 * Shows the phone-number login screen in the language stored by the view model and lets the user
 * switch languages. The stored short name is applied to the Java and .NET locale settings before
 * the layout is inflated. A new choice is saved with SetLanguage and followed by RestartApp.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Concurrency;
using Android.App;
using Android.OS;
using Android.Widget;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Extension;
using MobileApp.Client.Core.Resources;
using MobileApp.Client.Core.ViewModels;
using ReactiveUI;

namespace MobileApp.Client.Android.Activities
{
    [Activity(Label = "@string/ApplicationName")]
    public class LoginActivity : AppCompatActivityBase<LoginViewModel>
    {
        private EditText _phoneNumber;
        private Button _enterButton;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportActionBar.Hide();

            // The language is awaited before SetContentView, so the layout is inflated with
            // strings for that locale.
            var lang = await ViewModel.GetLanguage();

            SetAppLanguage(lang);

            SetContentView(Resource.Layout.login);

            // The two arrays are used as parallel lists: the title at index i belongs to the short
            // name at index i.
            var languageTitles = Resources.GetStringArray(Resource.Array.languages_title);
            var languageShortNames = Resources.GetStringArray(Resource.Array.languages_name).ToList();

            var buttonChangeLanguage = FindViewById<Button>(Resource.Id.buttonChangeLanguage);
            buttonChangeLanguage.Text = lang.ToUpper();
            buttonChangeLanguage.SetOnClickListener(new ClickListener(async (view) =>
            {
                // The result is -1 when lang is missing from the list. If lang is the second short
                // name, the result is 1 and that entry is preselected.
                var indexCurrentLanguage = languageShortNames.IndexOf(languageShortNames.FirstOrDefault(a => a == lang));
                var index = await this.ShowSingleChoiceSelector(languageTitles, indexCurrentLanguage, Resource.Color.app_color_widgets_accent);
                // Cancelling or picking the already active language leaves everything unchanged.
                if (index < 0 || index == indexCurrentLanguage)
                {
                    return;
                }

                lang = languageShortNames[index];
                buttonChangeLanguage.Text = lang.ToUpper();

                await ViewModel.SetLanguage(lang);

                RestartApp();
            }));


            _enterButton = FindViewById<Button>(Resource.Id.enterButton);
            this.BindCommand(ViewModel, a => a.LoginCommand, a => a._enterButton);

            _phoneNumber = FindViewById<EditText>(Resource.Id.phoneNumber);
            this.Bind(ViewModel, a => a.PhoneNumber, a => a._phoneNumber.Text);
        }

        /// <summary>
        /// Returns early for a null or empty name, or for one that matches the current resource
        /// locale. Otherwise it updates the Java default locale, both resource sets, the .NET
        /// default cultures and Localization. Any exception is swallowed, so the screen keeps its
        /// current locale.
        /// </summary>
        private void SetAppLanguage(string appLanguageShortName)
        {
            try
            {
                if (string.IsNullOrEmpty(appLanguageShortName))
                {
                    return;
                }

                if (Resources.Configuration.Locale.Language == appLanguageShortName)
                {
                    return;
                }

                var locale = new Java.Util.Locale(appLanguageShortName);
                Java.Util.Locale.Default = locale;

                SetResourcesLocale(Application.Context.Resources, locale);
                SetResourcesLocale(Resources, locale);

                var cultureInfo = new CultureInfo(locale.Language);
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;

                Localization.SetCultureInfo(cultureInfo);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private static void SetResourcesLocale(global::Android.Content.Res.Resources resources, Java.Util.Locale locale)
        {
            resources.Configuration.Locale = locale;
            resources.UpdateConfiguration(resources.Configuration, resources.DisplayMetrics);
        }

        /// <summary>
        /// Without a base call, the back button does nothing here.
        /// </summary>
        public override void OnBackPressed()
        {
            // ignored
        }
    }
}
