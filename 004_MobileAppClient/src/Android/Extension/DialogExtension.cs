/*
 * Wraps Android alert dialogs as awaitable tasks. Each method builds a dialog, completes a
 * TaskCompletionSource from the button and dismiss handlers, and returns that task. ShowDialog
 * serves the message and yes/no methods. It reports Positive, Negative or Dismissed, and callers
 * turn that into bool or bool?. TrySetResult lets the first outcome win, because closing the
 * dialog after a button tap also raises DismissEvent. The single-choice selector and the progress
 * dialog are built separately.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;

namespace MobileApp.Client.Android.Extension
{
    public static class DialogExtension
    {
        private const int Positive = 1;
        private const int Negative = 0;
        /// <summary>
        /// Also the result of the neutral button, and -1 is the "no pick" value of the selector.
        /// </summary>
        private const int Dismissed = -1;

        /// <summary>
        /// Cancelling the token closes the dialog, and the task then completes.
        /// </summary>
        public static Task ShowMessageAsync(this Activity activity, string message, CancellationToken cancellation)
        {
            return ShowDialog(activity, null, message, activity.GetString(Resource.String.Ok), null, null, cancellation);
        }

        public static Task ShowMessage(this Activity activity, string message, string title, string button)
        {
            return ShowDialog(activity, title, message, button, null, null, CancellationToken.None);
        }

        /// <summary>
        /// True only for "yes"; "no" and closing the dialog give false.
        /// </summary>
        public static async Task<bool> ShowYesNoQuestion(this Activity activity, string question)
        {
            // Negative and Dismissed both compare unequal to Positive, so both give false.
            return await ShowDialog(activity, null, question, activity.GetString(Resource.String.Yes),
                activity.GetString(Resource.String.No), null, CancellationToken.None) == Positive;
        }

        /// <summary>
        /// True for "yes", false for "no", null for "cancel" or a closed dialog; null captions take the defaults.
        /// </summary>
        public static async Task<bool?> ShowYesNoCancelQuestion(this Activity activity, string question,
            string yesButton = null, string noButton = null, string cancelButton = null)
        {
            var result = await ShowDialog(activity, null, question,
                yesButton ?? activity.GetString(Resource.String.Yes),
                noButton ?? activity.GetString(Resource.String.No),
                cancelButton ?? activity.GetString(Resource.String.Cancel), CancellationToken.None);
            // For example: yes gives 1 and true, no gives 0 and false, and the cancel button or a
            // closed dialog gives -1 and null.
            return result == Dismissed ? (bool?)null : result == Positive;
        }

        /// <summary>
        /// Index of the picked item, or -1 when the selector is closed without a pick.
        /// </summary>
        public static Task<int> ShowSingleChoiceSelector(this Activity activity, string[] items, int checkedItem, int buttonColorId)
        {
            var completion = new TaskCompletionSource<int>();
            // Declared before the builder chain so the item handler can capture it; by the time an
            // item is tapped, it holds the created dialog.
            AlertDialog dialog = null;
            dialog = new AlertDialog.Builder(activity)
                .SetSingleChoiceItems(items, checkedItem, (sender, args) =>
                {
                    // Which is the index of the tapped item in items.
                    completion.TrySetResult(args.Which);
                    // The dismiss raises DismissEvent, whose TrySetResult(Dismissed) is then
                    // ignored because the task already holds the index.
                    dialog.Dismiss();
                })
                .SetNegativeButton(activity.GetString(Resource.String.Cancel), (sender, args) => { })
                .Create();
            // The cancel button, the back key or a tap outside closes the dialog without a pick,
            // giving -1.
            dialog.DismissEvent += (sender, args) => completion.TrySetResult(Dismissed);
            dialog.Show();
            // Buttons exist only after Show, so the colour is set after it; ?. covers a dialog
            // without that button.
            dialog.GetButton((int)DialogButtonType.Negative)?.SetTextColor(new Color(ContextCompat.GetColor(activity, buttonColorId)));
            return completion.Task;
        }

        public static ProgressDialog GetProgressDialog(this Activity activity, string message)
        {
            var progressDialog = new ProgressDialog(activity);
            progressDialog.SetMessage(message);
            // Back and outside taps do not close it; the caller must dismiss it.
            progressDialog.SetCancelable(false);
            return progressDialog;
        }

        /// <summary>
        /// Builds and shows the dialog on the UI thread; the task completes with the pressed button
        /// (Positive, Negative) or Dismissed, also when the cancellation closes the dialog.
        /// </summary>
        private static Task<int> ShowDialog(Activity activity, string title, string message,
            string positive, string negative, string neutral, CancellationToken cancellation)
        {
            var completion = new TaskCompletionSource<int>();
            // The dialog is built on the UI thread, so callers on any thread get the task at once
            // and await it.
            activity.RunOnUiThread(() =>
            {
                var builder = new AlertDialog.Builder(activity).SetMessage(message);
                if (!string.IsNullOrEmpty(title)) builder.SetTitle(title);
                if (positive != null) builder.SetPositiveButton(positive, (sender, args) => completion.TrySetResult(Positive));
                if (negative != null) builder.SetNegativeButton(negative, (sender, args) => completion.TrySetResult(Negative));
                // The neutral button, used as cancel, reports Dismissed, the same as closing the
                // dialog.
                if (neutral != null) builder.SetNeutralButton(neutral, (sender, args) => completion.TrySetResult(Dismissed));
                var dialog = builder.Create();
                // A button tap also dismisses the dialog; that later Dismissed is ignored, so the
                // button's result stands.
                dialog.DismissEvent += (sender, args) => completion.TrySetResult(Dismissed);
                // The dismissal is sent to the UI thread, and the DismissEvent handler then
                // completes the task with Dismissed.
                cancellation.Register(() => activity.RunOnUiThread(dialog.Dismiss));
                dialog.Show();
            });
            return completion.Task;
        }
    }
}
