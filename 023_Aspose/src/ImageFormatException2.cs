/*
 * A sealed exception that adds no members and passes each of its four constructors, including the
 * serialization one, straight to CodecException2.
 */
using System;
using System.Runtime.Serialization;
internal sealed class ImageFormatException2 : CodecException2
{
    public ImageFormatException2()
    {
    }

    public ImageFormatException2(string message) : base(message)
    {
    }

    public ImageFormatException2(string message, Exception innerException) : base(message, innerException)
    {
    }

    public ImageFormatException2(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
