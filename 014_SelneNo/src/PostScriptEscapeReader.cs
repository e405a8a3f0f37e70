/*
 * Reads a WMF PostScript escape: a 16-bit byte count, that many bytes kept as data, and ASCII text
 * decoded from the data after its first two bytes.
 */
using System.Text;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;

internal sealed class PostScriptEscapeReader : WmfEscapeHandler2
{
    public override WmfEscapeRecordBase ReadRecord(BinaryStreamReader reader, WmfRecord record)
    {
        WmfEscapePostScript escape = new WmfEscapePostScript();
        escape.ByteCount = reader.ReadUInt16();
        byte[] data = reader.ReadBytes(escape.ByteCount);
        escape.Data = data;
        escape.PostScriptPart = Encoding.ASCII.GetString(data, 2, escape.ByteCount - 2);
        return escape;
    }
}
