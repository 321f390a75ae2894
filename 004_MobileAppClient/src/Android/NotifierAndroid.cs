/*
 * Plays raw sound resources through MediaPlayer instances cached per resource id. Play creates a
 * player on first use and reuses it afterwards. It returns a task that completes when playback
 * ends. If the player is already playing it is not restarted, and the task waits for the current
 * run to finish. Any exception yields an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using MobileApp.Client.Android.I18n;


namespace MobileApp.Client.Android
{
    // Сообщения по событиям
    internal class NotifierAndroid
    {
        private readonly Context _context;
        private readonly Dictionary<int, MediaPlayer> _mediaPlayersForNotifier = new Dictionary<int, MediaPlayer>();

        public NotifierAndroid(Context context)
        {
            _context = context;
        }

        public void Notify()
        {
        }

        private Task Play(int rawResId)
        {
            try
            {
                _mediaPlayersForNotifier.TryGetValue(rawResId, out var mediaPlayer);

                if (mediaPlayer == null)
                {
                    mediaPlayer = MediaPlayer.Create(_context, rawResId);
                    _mediaPlayersForNotifier.Add(rawResId, mediaPlayer);
                }

                var taskCompletionSource = new TaskCompletionSource<bool>();

                EventHandler handler = null;
                // The handler unsubscribes itself before completing the task, so each call's
                // handler fires for just one completion.
                handler = (sender, args) =>
                {
                    mediaPlayer.Completion -= handler;
                    taskCompletionSource.TrySetResult(true);
                };
                mediaPlayer.Completion += handler;

                if (!mediaPlayer.IsPlaying) mediaPlayer.Start();

                return taskCompletionSource.Task;
            }
            catch (Exception)
            {
            }

            return Task.CompletedTask;
        }
    }
}
