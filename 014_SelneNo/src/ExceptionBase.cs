/*
 * Exception deriving from ProcessingException3 whose four constructors pass the message, inner
 * exception or serialization data straight to the matching base constructors.
 */
using System;
using System.Runtime.Serialization;

internal class ExceptionBase : ProcessingException3
{
    public ExceptionBase()
    {
    }

    public ExceptionBase(string message) : base(message)
    {
    }

    public ExceptionBase(string message, Exception inner) : base(message, inner)
    {
    }

    public ExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
