/*
 * Base for dialog fragments shown over the activity given to the constructor, with no title, a
 * custom animation and a transparent background. Disposables registered through DisposeWithThis
 * are released when the fragment is destroyed.
 */
using Android.OS;
using Android.App;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using System.Reactive.Disposables;
using System;

namespace MobileApp.Client.Android.Activities.Base
{
    public abstract class DialogFragmentBase : DialogFragment, IDisposeWith
    {
        protected readonly Activity _activity;

        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();

        protected DialogFragmentBase(Activity activity)
        {
            _activity = activity;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Must come before base.OnActivityCreated, which sets the dialog's content view;
            // requesting a window feature after that throws.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        }

        public void Show()
        {
            // Commits through the stored activity's FragmentManager with an empty tag.
            Show(_activity.FragmentManager.BeginTransaction(), "");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _compositeDisposable.Dispose();
            GC.Collect();
        }

        public void DisposeWithThis(Action action)
        {
            DisposeWithThis(Disposable.Create(action));
        }

        public void DisposeWithThis(IDisposable disposable)
        {
            _compositeDisposable.Add(disposable);
        }
    }
}
