/*
 * Declares a single Run(Action) hook through which core code hands work off.
 */
using System;

namespace MobileApp.Client.Core
{
    public interface IUiThread
    {
        void Run(Action action);
    }
}
