/*
 * Carries an operation result with an optional error message; HasError is set only when the
 * message is non-empty. The generic form adds a typed result and, when built from a
 * ClientResponseError, the error code itself.
 */
using MobileApp.Client.Model.Server.Base;

namespace MobileApp.Client.Core.Server
{
    public class ResultWithError
    {
        public ResultWithError(string errorDiscription = null)
        {
            ErrorMessage = errorDiscription;
            // A null or empty description means success; any other text, even a single space,
            // marks an error.
            HasError = !string.IsNullOrEmpty(errorDiscription);
        }

        public bool HasError { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    public static class ClientResponseErrorExtesion
    {
        public static string GetErrorDescription(this ClientResponseError error)
        {
            // Ok maps to an empty string, so a result built from it has HasError false.
            return error == ClientResponseError.Ok? "" : error.ToString();
        }
    }


    public class ResultWithError<T> : ResultWithError
    {
        private readonly T _result;

        public ResultWithError(T result, string errorDiscription)
            : base(errorDiscription)
        {
            _result = result;
        }

        public ResultWithError(T result, ClientResponseError error)
            : base(error.GetErrorDescription())
        {
            _result = result;
            Error = error;
        }

        public ResultWithError(string errorDiscription)
            : base(errorDiscription)
        {
            _result = default(T);
        }

        public T Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Null unless the ClientResponseError constructor was used; results built from a string
        /// leave it unset even when HasError is true.
        /// </summary>
        public ClientResponseError? Error { get; }
    }
}
