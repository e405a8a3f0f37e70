/*
 * Serializable exception with the usual constructor set: no arguments, a message, a message with
 * an inner exception, and the protected serialization constructor.
 */
using System;

[Serializable]
internal sealed class ProcessingException : Exception
{
    public ProcessingException()
    { }

    public ProcessingException(string message) : base(message)
    { }

    public ProcessingException(string message, Exception inner) : base(message, inner)
    { }

    protected ProcessingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
