/*
 * Provides a sealed InvalidOperationException that carries a message and can be rebuilt from
 * serialized data.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class SerializableInvalidOperationException : InvalidOperationException
{
    public SerializableInvalidOperationException(string message) : base(message)
    {
    }
    /// <summary>
    /// Deserialization constructor: the base class restores the message and other exception state
    /// from info.
    /// </summary>
    protected SerializableInvalidOperationException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
