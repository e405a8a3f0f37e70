/*
 * Parses a character-to-glyph table that covers one contiguous code range. After skipping two
 * 32-bit fields, it reads the first code, a count, and one 16-bit glyph id per code. Lookups
 * outside the range return glyph 0. ResolveReference walks the range and, for each mapped code,
 * adds an entry to an EncodingTable holding the code, the glyph, and the glyph's index and offset
 * from the sparse table.
 */
using System.Collections.Generic;

internal sealed class CharacterMap : GlyphCodeEntry
{
    private ushort[] glyphIds;
    private uint firstCode;
    private uint codeCount;

    internal override void VisitBlock(EndianBinaryReader reader)
    {
        reader.ReadUInt32();
        reader.ReadUInt32();
        firstCode = reader.ReadUInt32();
        codeCount = reader.ReadUInt32();
        List<ushort> ids = new List<ushort>();
        for (long index = 0; index < (long)codeCount; ++index)
            ids.Add(reader.ReadUInt16());
        glyphIds = ids.ToArray();
        // The base reads its own part only after this table's fields have been consumed.
        base.VisitBlock(reader);
    }

    public override int __n9239fa412b6fa6567ddce7e7(int code)
    {
        // The bounds are checked in long arithmetic so firstCode plus codeCount cannot overflow.
        // For example, firstCode 32 with count 3 maps codes 32 to 34 only.
        if ((long)code < (long)firstCode || (long)code >= (long)firstCode + (long)codeCount)
            return 0;
        return (int)glyphIds[code - firstCode];
    }

    internal override EncodingTable ResolveReference(SparseTable table)
    {
        EncodingTable encodingTable = new EncodingTable(((ObjectRecordCollection)GetCodec()).HasRecords());
        char code;
        // The loop is capped at char.MaxValue because each code is cast to char. The code one past
        // the range looks up as 0 and is skipped.
        for (uint c = firstCode; c <= firstCode + codeCount && c <= char.MaxValue; ++c)
        {
            code = (char)c;
            int glyph = __n9239fa412b6fa6567ddce7e7(code);
            if (glyph != 0)
            {
                IndexedOffset2 entry = table.GetEntry(glyph);
                IntValueQuad quad = new IntValueQuad(code, glyph, entry.index, entry.offset);
                encodingTable.Add(quad);
                if (quad.GetSecondValue() == 0)
                    encodingTable.SetDefault(quad);
            }
        }
        return encodingTable;
    }
}
