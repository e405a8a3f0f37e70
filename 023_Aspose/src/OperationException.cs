/*
 * Exception derived from ApplicationException; its four constructors pass message, inner exception
 * or serialization data straight to the base.
 */
using System;
using System.Runtime.Serialization;

internal class OperationException : ApplicationException
{
    public OperationException()
        : base()
    {
    }
    public OperationException(string message)
        : base(message)
    {
    }
    public OperationException(string message, System.Exception inner)
        : base(message, inner)
    {
    }
    public OperationException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
