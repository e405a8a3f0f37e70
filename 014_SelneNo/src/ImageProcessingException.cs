/*
 * A plain exception type with the four usual constructors: empty, message, message with inner
 * exception, and the serialization constructor, each passing straight to Exception.
 */
using System;

/// <summary>
/// The generic exception.
/// </summary>
internal class ImageProcessingException : Exception
{
    public ImageProcessingException()
    {
    }

    public ImageProcessingException(string message) : base(message)
    {
    }

    public ImageProcessingException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected ImageProcessingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
