/*
 * An IOException subtype that carries only the base class's message and inner-exception data.
 */
namespace ZenbeMex
{ [System.Serializable]
internal sealed class StorageIOException : System.IO.IOException
{
    public StorageIOException()
    {
    }

    public StorageIOException(string message)
    : base(message)
    {
    }

    public StorageIOException(string message, System.Exception innerException)
    : base(message, innerException)
    {
    }

    /// <summary>
    /// Used by serialization to restore the exception; it adds no fields of its own.
    /// </summary>
    private StorageIOException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    : base(info, context)
    {
    }
}}
