/*
 * ParseFailedException subtype whose four constructors, the serialization constructor among them,
 * only forward their arguments to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ImageLoadException2 : ParseFailedException
{
    public ImageLoadException2()
    {
    }

    public ImageLoadException2(string message) : base(message)
    {
    }

    public ImageLoadException2(string message, Exception innerException) : base(message, innerException)
    {
    }

    public ImageLoadException2(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
