/// <summary>
/// Reads a 256-byte code table after skipping two 16-bit values, then maps each character 0–255 to
/// its code. ResolveReference turns each nonzero code into an entry holding the character, the code
/// and that code's index and offset from the sparse table, and sets as default any entry whose
/// second value is zero.
/// </summary>
internal sealed class CodeTable3 : GlyphCodeEntry
{
    private byte[] codes;
    internal override void VisitBlock(EndianBinaryReader reader)
    {
        reader.ReadUInt16();
        reader.ReadUInt16();
        codes = new byte[256];
        for (var i = 0; i < codes.Length; i++)
        {
            codes[i] = reader.ReadByte();
        }
        base.VisitBlock(reader);
    }

    public override int GetCode(int index)
    {
        // Indexes outside 0–255 return 0, which ResolveReference treats as an unmapped character.
        var value = index;
        if (0 <= value && value <= 255)
        {
            return codes[index];
        }
        return 0;
    }

    internal override EncodingTable ResolveReference(SparseTable table)
    {
        var result = new EncodingTable(((ObjectRecordCollection)GetCodec()).HasRecords());
        for (var ch = '\0'; ch <= '\u00ff'; ch++)
        {
            var code = GetCode(ch);
            if (code != 0)
            {
                var entry = table.GetEntry(code);
                IntValueQuad item;
                item = new IntValueQuad(ch, code, entry.index, entry.offset);
                result.Add(item);
                if (item.GetSecondValue() == 0)
                {
                    result.SetDefault(item);
                }
            }
        }
        return result;
    }
}
