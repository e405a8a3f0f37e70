/*
 * Defines an internal exception derived from ApplicationException. Its four constructors pass a
 * message, an inner exception or serialization data straight to the base class.
 */
using System;
using System.Runtime.Serialization;

internal class ApplicationFailure : ApplicationException 
{
    public ApplicationFailure() 
    {
    }

    public ApplicationFailure(string message) : base(message) 
    {
    }

    public ApplicationFailure(string message, Exception innerException) : base(message, innerException) 
    {
    }

    public ApplicationFailure(SerializationInfo info, StreamingContext context) : base(info, context) 
    {
    }
}
