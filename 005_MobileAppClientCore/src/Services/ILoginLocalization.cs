/*
 * Captions for the login screens: phone number, login, SMS activation and the SMS code field.
 */
namespace MobileApp.Client.Core.Services
{
    public interface ILoginLocalization
    {
        string PhoneNumber { get; }
        string Login { get; }
        string SmsActivation { get; }
        string CodeFromSms { get; }
    }
}
