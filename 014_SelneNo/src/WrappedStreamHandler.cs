/*
 * Format that wraps a given stream in a StreamEncoder and writes one key-value entry from the
 * string table as its settings.
 */
using System.IO;

internal sealed class WrappedStreamHandler : FormatBase
{
    public WrappedStreamHandler()
    {
    }

    internal override Stream WrapStream(Stream stream)
    {
        return new StreamEncoder(stream);
    }

    internal override void WriteSettings(IndexTableWriter writer)
    {
        writer.WriteEntry(StringTable.GetString(1522555341), StringTable.GetString(1522554945));
    }
}
