/*
 * A reactive, logging-enabled user record: PhoneNumber is read-only, while Name can be set.
 */
using Splat;
using ReactiveUI;

namespace MobileApp.Client.Core.StateProvider
{
    public interface IUserData : IReactiveObject, IEnableLogger
    {
        string PhoneNumber { get; }
        string Name { get; set; }
    }
}
