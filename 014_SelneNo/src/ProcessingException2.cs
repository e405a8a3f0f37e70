/*
 * Sealed exception whose four constructors, including the serialization one, pass their arguments
 * straight to ProcessingException3 and add no state of their own.
 */
using System;

internal sealed class ProcessingException2 : ProcessingException3
{

    public ProcessingException2()
    {
    }

    public ProcessingException2(string message)
        : base(message)
    {
    }

    public ProcessingException2(string message, Exception exception)
        : base(message, exception)
    {
    }


    public ProcessingException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    { }
}
