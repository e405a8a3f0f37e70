/*
 * Exception type whose four constructors pass nothing, a message, a message with an inner
 * exception, or serialization data straight to ExceptionBase2.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ParseException4 : ExceptionBase2 {
    public ParseException4() {
    }
    public ParseException4(string message) : base(message) {
    }
    public ParseException4(string message, Exception innerException) : base(message, innerException) {
    }
    public ParseException4(SerializationInfo info, StreamingContext context) : base(info, context) {
    }
}
