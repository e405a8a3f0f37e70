/*
 * Declares a serializable exception type with the usual constructors, including the protected one
 * that rebuilds it from SerializationInfo.
 */
using System;

[Serializable]
internal sealed class ProcessingException4 : Exception
{
    public ProcessingException4()
    {
    }

    public ProcessingException4(string message) : base(message)
    {
    }

    public ProcessingException4(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected ProcessingException4(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
