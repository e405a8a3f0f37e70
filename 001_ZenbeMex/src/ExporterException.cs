/*
 * Serializable exception type that carries only a message and an optional inner exception through
 * the usual constructor set.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class ExporterException : BaseException
{
    public ExporterException()
    {
    }

    public ExporterException(string message)
        : base(message)
    {
    }

    public ExporterException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Used when the exception is deserialized.
    /// </summary>
    private ExporterException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
