/*
 * Outcomes of a login attempt, with None as 0 and so the unset default.
 */
namespace MobileApp.Client.Model.Server
{
    public enum LoginStatus
    {
        None,
        Success,
        NeedSmsActivation,
        Banned
    }
}
