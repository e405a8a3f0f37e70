/*
 * Exception type with no members of its own. Its four constructors pass a message, an inner
 * exception or serialization data straight to the base.
 */
using System;

internal sealed class GlyphException : ProcessingException3
{
    public GlyphException()
    {
    }

    public GlyphException(string message) : base(message)
    {
    }

    public GlyphException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public GlyphException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
