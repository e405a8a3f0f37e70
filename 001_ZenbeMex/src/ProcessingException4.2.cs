/*
 * A serializable ProcessingException subtype with the four standard exception constructors, each
 * passing its arguments straight to the base class. It adds no members.
 */
using System;

[Serializable]
internal sealed class ProcessingException4 : global::ProcessingException
{
    public ProcessingException4()
    {
    }

    public ProcessingException4(string message)
        : base(message)
    {
    }

    public ProcessingException4(string message, global::System.Exception innerException)
        : base(message, innerException)
    {
    }

    protected ProcessingException4(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}
