using System;
using Android.OS;
using MobileApp.Client.Core;

namespace MobileApp.Client.Android
{
    // Выполнение действий в UI-потоке
    public class UiThreadAndroid : IUiThread
    {
        private readonly Handler _handler = new Handler(Looper.MainLooper);

        public void Run(Action action)
        {
            // В UI-потоке действие выполняется сразу, из других потоков ставится в его очередь
            if (Looper.MyLooper() == Looper.MainLooper)
                action();
            else
                _handler.Post(action);
        }
    }
}
