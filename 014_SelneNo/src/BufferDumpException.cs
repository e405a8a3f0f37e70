/*
 * An exception whose message can carry a sample of the input. The constructors that take a reader
 * append a fixed separator and up to 100 characters from ByteStreamReader.ReadChars, a count
 * capped by GetRemaining.
 */
using System;
[Label]
internal sealed class BufferDumpException : Exception
{
    public BufferDumpException(string message) : base(message)
    {
    }

    public BufferDumpException(string message, ByteStreamReader reader) : base(message + StringTable.GetString(1522741828) + new string(reader.ReadChars((int)Math.Min(100L, reader.GetRemaining()))))
    {
    }

    public BufferDumpException(string message, ByteStreamReader reader, Exception innerException) : base(message + StringTable.GetString(1522741828) + new string(reader.ReadChars((int)Math.Min(100L, reader.GetRemaining()))), innerException)
    {
    }

    public BufferDumpException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
