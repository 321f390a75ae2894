/*
 * Lets a possibly null ICommand be executed, doing nothing when null.
 */
namespace ReactiveUI.Extension
{
    public static class ReactiveCommandExtension
    {
        public static void Execute(this System.Windows.Input.ICommand command, object parametr)
            => command?.Execute(parametr);
    }
}
