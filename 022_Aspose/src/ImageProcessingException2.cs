/*
 * Exception type derived from CryptoException that only forwards the standard constructor forms to
 * its base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class ImageProcessingException2 : CryptoException
{
    public ImageProcessingException2()
    {
    }

    public ImageProcessingException2(String message)
        : base(message)
    {
    }

    public ImageProcessingException2(String message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Used by runtime serialization to rebuild the exception from stored data.
    /// </summary>
    protected ImageProcessingException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
