/*
 * A sealed exception that adds no members and passes each of its four constructors, including the
 * serialization one, straight to OperationException.
 */
using System;
using System.Runtime.Serialization;
internal sealed class ImageDataException : OperationException
{
    public ImageDataException()
    {
    }

    public ImageDataException(string message) : base(message)
    {
    }

    public ImageDataException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public ImageDataException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
