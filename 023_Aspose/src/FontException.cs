/*
 * Exception type for font data failures, such as the glyph range, self-reference and flag repeat
 * checks; each constructor forwards its arguments to ExceptionBase.
 */
using System;
using System.Runtime.Serialization;

internal sealed class FontException : ExceptionBase
{
    public FontException()
    {
    }

    public FontException(string message)
    : base(message)
    {
    }

    public FontException(string message, Exception innerException)
    : base(message, innerException)
    {
    }

    public FontException(SerializationInfo info, StreamingContext context)
    : base(info, context)
    {
    }
}
