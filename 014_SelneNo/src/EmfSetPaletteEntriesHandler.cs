/*
 * Reads an EMF SetPaletteEntries record: three 32-bit header fields, then four bytes per palette
 * entry, which are packed into fully opaque ARGB integers. Writing is not supported and only marks
 * the context state.
 */
using System.IO;

using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetPaletteEntriesHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext ctxt)
    {
        var r = new EmfSetPaletteEntries(record);
        r.IhPal = reader.ReadInt32();
        r.Start = reader.ReadInt32();
        r.NumberofEntries = reader.ReadInt32();

        var stream = reader.BaseStream;
        // Rejects negative counts and, on seekable streams, counts that need more than the
        // remaining bytes at four per entry, before the array is allocated.
        if (r.NumberofEntries < 0
            || (stream.CanSeek && r.NumberofEntries > (stream.Length - stream.Position) / 4))
        {
            throw new EndOfStreamException();
        }

        var entries = new int[r.NumberofEntries];
        for (var i = 0; i < entries.Length; i++)
        {
            reader.ReadByte();
            var b = reader.ReadByte();
            var g = reader.ReadByte();
            var red = reader.ReadByte();
            
            entries[i] = unchecked(( int )0xFF000000) | (red << 16) | (g << 8) | b;
        }

        r.Argb32PalEntries = entries;
        record = r;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder ctxt)
    {
        ctxt.Value = ContextState.Unsupported;
    }
}
