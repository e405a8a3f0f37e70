/*
 * Exception type with four constructors, each passing its arguments to ExceptionBase; one overload
 * rebuilds the exception from SerializationInfo.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Aspose.Drawing
{
    internal class ParseException : ExceptionBase
    {
        public ParseException()
        {
        }

        public ParseException(string message): base(message)
        {
        }

        public ParseException(string message, Exception inner): base(message, inner)
        {
        }

        public ParseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
