/*
 * Exception type that adds nothing of its own and forwards each of its four constructors,
 * including the serialization one, to ExceptionBase2.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ImageFormatException3 : ExceptionBase2
{
    public ImageFormatException3() : base()
    {
    }
    public ImageFormatException3(string message)
        : base(message)
    {
    }
    public ImageFormatException3(string message, Exception innerException)
        : base(message, innerException)
    {
    }
    public ImageFormatException3(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
