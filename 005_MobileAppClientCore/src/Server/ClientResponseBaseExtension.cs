/*
 * Converts a server response envelope into a typed ResultWithError that keeps its error code.
 */
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Core.Server
{
    public static class ClientResponseBaseExtension
    {
        public static ResultWithError<T> ToResultWithError<T>(this ClientResponseBase clientResponse)
            where T : IResponse
        {
            var response = clientResponse as ClientResponseBase<T>;
            // An envelope that is not a ClientResponseBase<T> gives default(T) as the result, and
            // its error is still kept.
            if (response == null)
                return new ResultWithError<T>(default(T), clientResponse.Error);

            return new ResultWithError<T>(response.Data, clientResponse.Error);
        }
    }
}
