/*
 * Two captions for the user data screen: phone number and name.
 */
namespace MobileApp.Client.Core.Services
{
    public interface IUserDataLocalization
    {
        string PhoneNumber { get; }
        string Name { get; }
    }
}
