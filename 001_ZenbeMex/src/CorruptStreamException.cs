/*
 * IOException subtype for corrupt stream data; any handler catching IOException also catches it.
 */
using System.IO;

internal sealed class CorruptStreamException : IOException
{
    public CorruptStreamException()
    {
    }
    public CorruptStreamException(string message) : base(message)
    {
    }
}
