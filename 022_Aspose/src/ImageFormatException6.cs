/*
 * Exception type derived from RenderException2 with the usual parameterless, message,
 * message-plus-inner and serialization constructors, each passing straight to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ImageFormatException6 : RenderException2
{
    public ImageFormatException6()
    {
    }
    public ImageFormatException6(string message) : base(message)
    {
    }
    public ImageFormatException6(string message, Exception innerException) : base(message, innerException)
    {
    }

    public ImageFormatException6(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
