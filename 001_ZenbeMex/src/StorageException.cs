/*
 * A sealed AppException subtype with the four standard exception constructors, each passing its
 * arguments to the base unchanged.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class StorageException : AppException
{
    public StorageException()
    {
    }

    public StorageException(string message) : base(message)
    {
    }

    public StorageException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Rebuilds an instance during deserialization; this type adds no fields, so the base restores
    /// all state.
    /// </summary>
    protected StorageException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
