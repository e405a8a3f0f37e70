/*
 * Reads a table of 16-bit glyph ids for consecutive codes starting at firstCode, and maps a code
 * to its glyph, returning 0 outside the table.
 */
using System.Collections.Generic;

internal sealed class WordTableSegment : NameRecordBase
{
    private ushort[] glyphIds;

    private uint firstCode;

    private uint entryCount;

    internal override void ReadFrom(BinaryStreamReader3 reader)
    {
        // Two leading 32-bit values are read and discarded before the first code and the entry
        // count.
        reader.ReadUInt32();
        reader.ReadUInt32();
        firstCode = reader.ReadUInt32();
        entryCount = reader.ReadUInt32();
        List<ushort> ids = new List<ushort>();
        for (long i = 0; i < entryCount; i++)
        {
            ids.Add(reader.ReadUInt16());
        }
        glyphIds = ids.ToArray();
        // The base reader runs last and continues from the position just past the glyph list.
        base.ReadFrom(reader);
    }

    public override int GetGlyphIndex(int code)
    {
        if (code < firstCode)
        {
            return 0;
        }
        // For example, a firstCode of 32 and a code of 35 give offset 3, the fourth entry.
        long offset = (long)code - firstCode;
        if (offset >= entryCount || offset >= glyphIds.Length)
        {
            return 0;
        }
        return glyphIds[offset];
    }
}
