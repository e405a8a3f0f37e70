using System;
using System.Runtime.Serialization;

/// <summary>
/// The exception that is thrown when a problem occurs while serializing or deserializing a DOM.
/// </summary>
[Serializable]
internal sealed class ProcessingException6 : Exception
{
    public ProcessingException6()
    {
    }

    public ProcessingException6(string message) : base(message)
    {
    }

    public ProcessingException6(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// A Serializable exception needs this constructor so that instances can be rebuilt when
    /// deserialized.
    /// </summary>
    protected ProcessingException6(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
