/*
 * Exception type whose four constructors, including the serialization one, pass their arguments
 * straight to ExceptionBase2 and add no state.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ProcessingException3 : ExceptionBase2
{
    public ProcessingException3() : base()
    {
    }

    public ProcessingException3(string msg) : base(msg)
    {
    }

    public ProcessingException3(string msg, Exception ex) : base(msg, ex)
    {
    }

    public ProcessingException3(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
