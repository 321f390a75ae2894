/*
 * Shows a dialog for editing an order's notes and returns the edited text as a task. The static
 * GetNotes creates the dialog, the private instance GetNotes shows it and returns the completion
 * source's task, and OnDismiss completes that task with _notes. Only the OK button copies the edit
 * box text into _notes, so Cancel or any other dismissal returns the notes as they were passed in.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MobileApp.Client.Android.Activities;
using MobileApp.Client.Android.Activities.Base;
using MobileApp.Client.Android.Extension;

namespace MobileApp.Client.Android.Activities.Fragments.Dialogs
{

    public class OrderNotesDialog : DialogFragmentBase
    {
        string _notes;
        readonly TaskCompletionSource<string> _notesCompletionSource = new TaskCompletionSource<string>();

        OrderNotesDialog(Activity activity, string notes) : base(activity)
        {
            _notes = notes;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DgOrderNotes, container, false);

            var editTextNotes = view.FindViewById<EditText>(Resource.Id.editTextNotes);
            editTextNotes.Text = _notes;
            // The cursor is placed after the existing text so typing appends to it; the check
            // skips this for null or empty notes.
            if(!string.IsNullOrEmpty(_notes))
                editTextNotes.SetSelection(_notes.Length);

            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Click += (sender, args) => Dismiss();

            var btnOk = view.FindViewById<Button>(Resource.Id.btnOk);
            btnOk.Click += (sender, args) =>
            {
                _notes = editTextNotes.Text;
                Dismiss();
            };
          
            return view;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Completes with whatever _notes holds at dismissal, and TrySetResult lets a repeated
            // dismissal pass without throwing.
            _notesCompletionSource.TrySetResult(_notes);
        }

        private Task<string> GetNotes()
        {
            Show();

            return _notesCompletionSource.Task;
        }

        public static Task<string> GetNotes(Activity activity, string notes)
        {
            var notesDialog = new OrderNotesDialog(activity, notes);
            return notesDialog.GetNotes();
        }
    }
}
