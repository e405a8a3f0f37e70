/*
 * An exception that carries only a message. TagValueBlock throws it when an offset and length run
 * past the end of the tag data.
 */
using System;

internal sealed class TiffException : Exception
{
    public TiffException(string message)
        : base(message)
    {
    }
}
