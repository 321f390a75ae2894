/*
 * Dialog calls for messages, yes/no questions and yes/no/cancel questions. The last returns a
 * nullable bool, which allows three outcomes, and its button labels are optional.
 */
using System.Threading.Tasks;

namespace MobileApp.Client.Core.Services
{
    public interface IMessageNotificationService
    {
        Task ShowMessage(string message);
        Task ShowMessage(string message, System.Threading.CancellationToken cancellation);
        Task<bool> ShowYesNoQuestion(string question);
        Task<bool?> ShowYesNoCancelQuestion(string question, string yesButton = null, string noButton = null, string cancelButton = null);
        /// <summary>
        /// Takes the non-generic ResultWithError that IServerProxy responses are wrapped in, and
        /// returns a bool.
        /// </summary>
        Task<bool> ShowIfError(Server.ResultWithError response);
    }
}
