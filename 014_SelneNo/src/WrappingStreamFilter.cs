/*
 * Wraps an output stream in StreamEncoder2 and writes one fixed name-value entry to the index
 * table.
 */
using System.IO;

internal sealed class WrappingStreamFilter : FormatBase
{
    public WrappingStreamFilter() { }
    internal override System.IO.Stream WrapStream(Stream sourceStream)
    {
        return new StreamEncoder2(sourceStream);
    }

    internal override void ApplyHeaders(IndexTableWriter writer)
    {
        writer.WriteEntry(StringTable.GetString(1522555341), StringTable.GetString(1522554928));
    }
}
