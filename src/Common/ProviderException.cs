using System;

namespace PrinoVex.Web.Common
{
    public enum ErrorCode
    {
        Unknown,
        ItemToWriteIsNull
    }

    public class Error
    {
        public ErrorCode ErrorCode { get; private set; }
        public Exception Exception { get; private set; }

        public Error(ErrorCode ErrorCode, Exception Exception)
        {
            this.ErrorCode = ErrorCode;
            this.Exception = Exception;
        }
    }

    /// <summary>
    /// The one error type that providers throw; the cause is its inner exception.
    /// </summary>
    public class ProviderException : Exception
    {
        public Error Error { get; private set; }

        public ProviderException(string Message, Error Error) : base(Message, Error.Exception)
        {
            this.Error = Error;
        }
    }
}
