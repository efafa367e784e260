/*
 * Reports a license service failure as one of a fixed set of status codes, optionally carrying the
 * raw response body, the HTTP status and an inner exception. The exception message is derived from
 * the status code.
 */
using System;
using System.Net;

namespace JS.Common.Core.Licensing
{
    public class LicenseServiceException : Exception
    {
        public enum StatusCodes
        {
            Unknown,
            NotActivated,
            Expired,
            DeviceDeauthorized,
            HttpError,
            InvalidResponse,
            NetworkError,
            ActivationsExceeded
        }

        /// <summary>
        /// The message is computed statically before the base constructor runs, so an undefined
        /// status value makes the constructor itself throw.
        /// </summary>
        public LicenseServiceException(StatusCodes statusCode, string resultContent = null, HttpStatusCode? httpStatusCode = null, Exception innerException = null) : base(ConvertToMessage(statusCode), innerException)
        {
            ResultContent = resultContent;
            StatusCode = statusCode;
            HttpStatusCode = httpStatusCode;
        }

        public HttpStatusCode? HttpStatusCode { get; }
        /// <summary>
        /// Only derived types can read the stored response body.
        /// </summary>
        protected string ResultContent { get; }
        public StatusCodes StatusCode { get; }

        /// <summary>
        ///     Converts a status to a simple human readable message.
        /// </summary>
        /// <returns>The to message.</returns>
        /// <param name="statusCode">Status code.</param>
        private static string ConvertToMessage(StatusCodes statusCode)
        {
            // Each named code maps to a fixed English message; a value outside the enum, such as a
            // cast from 99, throws ArgumentOutOfRangeException.
            switch (statusCode)
            {
                case StatusCodes.Unknown:
                    return "An unknown error occurred";
                case StatusCodes.NotActivated:
                    return "The license is not activated";
                case StatusCodes.Expired:
                    return "The license has expired";
                case StatusCodes.DeviceDeauthorized:
                    return "The device has been deauthorized";
                case StatusCodes.HttpError:
                    return "An HTTP error occurred";
                case StatusCodes.InvalidResponse:
                    return "Invalid response from server";
                case StatusCodes.NetworkError:
                    return "The license service was unreachable";
                case StatusCodes.ActivationsExceeded:
                    return "Too many activations for this software key";
                default:
                    throw new ArgumentOutOfRangeException(nameof(statusCode), statusCode, null);
            }
        }
    }
}
