/*
 * Defines an internal exception derived from ExceptionBase whose constructors forward a message,
 * an inner exception or serialization data to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class LoadException : ExceptionBase 
{
    public LoadException() 
    {
    }

    public LoadException(string message) : base(message) 
    {
    }

    public LoadException(string message, Exception innerException) : base(message, innerException) 
    {
    }

    public LoadException(SerializationInfo info, StreamingContext context) : base(info, context) 
    {
    }
}
