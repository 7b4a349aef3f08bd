/*
 * Defines the exceptions the readers throw: APIException wraps Exception with an optional message,
 * ReaderCodeException also carries an integer code (0 when built from a message alone), and
 * ReaderConnectionException marks connection and state failures.
 */
using System;

namespace Fensanix
{
    public class APIException : Exception
    {
        public APIException() : base() { }
        public APIException(String message) : base(message) { }
    }
    public class ReaderCodeException : APIException
    {
        private int code;
        public ReaderCodeException(int code) : this(code, "") { }
        public ReaderCodeException(String message) : base(message) { }
        public ReaderCodeException(int code, String message)
            : base(message)
        {
            this.code = code;
        }
        public int getCode()
        {
            return code;
        }
    }
    public class ReaderConnectionException : APIException
    {
        public ReaderConnectionException() : base() { }
        public ReaderConnectionException(string v) : base(v) { }
    }
}
