/*
 * Serializable exception with the standard constructor set: empty, message, message with inner
 * exception, and the protected one that rebuilds it from serialization data.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class CodecException : Exception
{
    public CodecException() {
    }

    public CodecException(string message)
        : base(message) {
    }

    public CodecException(string message, Exception inner)
        : base(message, inner) {
    }

    protected CodecException(SerializationInfo info, StreamingContext context)
        : base(info, context) {
    }
}
