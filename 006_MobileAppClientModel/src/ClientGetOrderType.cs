/*
 * Order filters: None is 0 and so the unset default, Active is 1, Executed is 2.
 */
namespace MobileApp.Client.Model
{
    public enum ClientGetOrderType
    {
        None,
        Active,
        Executed
    }
}
