/*
 * A sealed, serializable exception type with the usual message and inner-exception constructors;
 * the protected constructor restores state from SerializationInfo during deserialization.
 */
using System;

[Serializable]
internal sealed class RenderingException : Exception
{
    public RenderingException() : base()
    {
    }

    public RenderingException(string message)
        : base(message)
    {
    }

    public RenderingException(string message,
         Exception innerException) : base(message, innerException)
    {

    }

    protected RenderingException(System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
        : base(info, context) { }
}
