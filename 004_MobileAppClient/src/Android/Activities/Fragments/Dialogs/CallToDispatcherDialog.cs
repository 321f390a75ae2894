/*
 * Lets the user pick one of several dispatcher phone numbers and runs a call command with the
 * chosen number. Show decides what happens: an empty list does nothing, a single number runs the
 * command at once with no dialog, and more numbers open this dialog. The dialog binds the list to
 * a ListView through ItemTemplate, and tapping an item passes that number to the same command.
 */
using System.Reactive.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Extension;
using Model;
using ReactiveUI;
using ReactiveUI.Extension;

namespace MobileApp.Client.Android.Activities.Fragments.Dialogs
{
    public class CallToDispatcherDialog : DialogFragmentBase
    {
        private readonly ReactiveList<DispatcherPhoneNumber> _numbers;
        private readonly System.Windows.Input.ICommand _callToDispatcherCommand;

        private CallToDispatcherDialog(Activity activity, ReactiveList<DispatcherPhoneNumber> numbers,
            System.Windows.Input.ICommand callToDispatcherCommand)
            : base(activity)
        {
            _numbers = numbers;
            _callToDispatcherCommand = callToDispatcherCommand;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DgCallToDispatcher, container, false);

            var lvNumbers = view.FindViewById<ListView>(Resource.Id.listView);
            // The adapter is disposed together with the dialog.
            lvNumbers.Adapter = _numbers.GetAdapter(ItemTemplate).DisposeWith(this);
            // The clicked position indexes straight into _numbers, which works because the adapter
            // shows the list in its own order.
            lvNumbers.ItemClick += (sender, args) => _callToDispatcherCommand?.Execute(_numbers[args.Position]);

            return view;
        }

        private View ItemTemplate(int index, DispatcherPhoneNumber number, View view)
        {
            // A recycled row view is reused, and a new one is inflated only when none is given.
            view = view ?? View.Inflate(_activity, Resource.Layout.LvItemNumber, null);

            view.SetTextView(Resource.Id.textNumber, number.Number);
            var textDescription = view.FindViewById<TextView>(Resource.Id.textDescription);
            // Visibility is set in both branches because a recycled row may still be hidden from
            // an earlier item that had no description.
            if (string.IsNullOrEmpty(number.Description))
                textDescription.Visibility = ViewStates.Gone;
            else
            {
                textDescription.Visibility = ViewStates.Visible;
                textDescription.Text = $"({number.Description})";
            }

            return view;
        }

        internal static void Show(Activity activity, ReactiveList<DispatcherPhoneNumber> numbers, System.Windows.Input.ICommand callToDispatcherCommand)
        {
            if (numbers.IsEmpty)
                return;

            // With exactly one number the command runs directly and the user sees no dialog.
            if (numbers.Count == 1)
                callToDispatcherCommand.Execute(numbers[0]);
            else
            {
                var dialog = new CallToDispatcherDialog(activity, numbers, callToDispatcherCommand);
                dialog.Show();
            }
        }
    }
}
