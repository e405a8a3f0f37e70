/*
 * An IOException subtype offering only parameterless and message constructors.
 */
using System.IO;

internal sealed class StreamFormatException : IOException
{
    public StreamFormatException()
    {
    }

    public StreamFormatException(string message)
        : base(message)
    {
    }
}
