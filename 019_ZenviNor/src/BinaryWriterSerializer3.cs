using System.IO;

internal sealed class BinaryWriterSerializer3 : BinaryPayloadWriter
{
    /// <summary>
    /// Writes the common header first, then the handle value; key must be a HandleValue or the cast
    /// throws.
    /// </summary>
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        writer.Write(((HandleValue)key).GetValue());
        return true;
    }
}
