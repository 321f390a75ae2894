/*
 * Declares one member: a boolean state message named LoggedIn.
 */
using ReactiveUI.StateMessage;

namespace MobileApp.Client.Core.StateProvider.Authentication
{
	public interface IAuthenticationStateProvider
	{
		IStateMessage<bool> LoggedIn { get; }
	}
}
