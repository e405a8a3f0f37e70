/*
 * Signals a parse failure as a ProcessingException3, the type that FontFileLoader.Parse and
 * NameTableReader.Convert rethrow unchanged rather than wrapping in ImageLoadException.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// The exception thrown when parsing fails.
/// </summary>
internal sealed class ParseException : ProcessingException3
{
    public ParseException()
    {
    }

    public ParseException(string message)
        : base(message)
    {
    }

    public ParseException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public ParseException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
