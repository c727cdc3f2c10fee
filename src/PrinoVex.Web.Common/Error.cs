/*
 * Holds an error code, fixed at construction, together with a settable HTTP status, message and
 * exception text; the exception text serializes under a different JSON name.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace PrinoVex.Web.Common
{
    public enum ErrorCode
    {
        Unknown = 0,
        ReadFailed = 1,
        WriteFailed = 2
    }

    public class Error
    {
        /// <summary>
        /// Get-only, so the code passed to the constructor cannot change afterwards.
        /// </summary>
        public ErrorCode ErrorStatusCode { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        /// <summary>
        /// Json.NET reads and writes this property under the name ErrorException rather than
        /// ErrorExceptionJson.
        /// </summary>
        [JsonProperty("ErrorException")]
        public string ErrorExceptionJson { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public int HTTPErrorCode { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string ErrorMessage { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Error(ErrorCode ErrorStatusCode)
        {
            this.ErrorStatusCode = ErrorStatusCode;
        }
    }
}
