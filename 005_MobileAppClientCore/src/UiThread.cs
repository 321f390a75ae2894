/*
 * Static holder that forwards actions to the platform's UI-thread runner.
 */
using System;

namespace MobileApp.Client.Core
{
    public static class UiThread
    {
        public static IUiThread Instance { set; get; }

        public static void Run(Action action)
        {
            Instance.Run(action);
        }
    }
}
