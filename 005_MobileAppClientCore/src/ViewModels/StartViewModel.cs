/*
 * Starts the workflow and shows a Connecting busy state while it runs.
 */
using System.Reactive;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.StateProvider;

namespace MobileApp.Client.Core.ViewModels
{
	public class StartViewModel : BaseViewModel
	{
		private readonly IWorkflowStateProvider _workflowStateProvider;

		public StartViewModel(IWorkflowStateProvider workflowStateProvider)
		{
			_workflowStateProvider = workflowStateProvider;
		}

		public async void Run()
		{
			// The using block ends the busy state when Run completes or throws.
			using(MakeBusy(Localization.Connecting))
			{
				await _workflowStateProvider.Run();
			}
		}
	}
}
