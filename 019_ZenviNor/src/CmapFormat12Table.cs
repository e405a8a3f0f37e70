/// <summary>
/// Character-to-glyph table made of sequential map groups.
/// </summary>
internal sealed class CmapFormat12Table : GlyphCodeEntry
{
    private CmapFormat12Table.SequentialMapGroup[] groups = null;

    /// <summary>
    /// Skips two 32-bit header values, then reads groupCount groups of three UInt32 values each
    /// (start char, end char, start glyph) before passing the reader to the base.
    /// </summary>
    internal override void VisitBlock(EndianBinaryReader reader)
    {
        reader.ReadUInt32();
        reader.ReadUInt32();
        uint groupCount = reader.ReadUInt32();
        System.Collections.Generic.List<CmapFormat12Table.SequentialMapGroup> groupList = new System.Collections.Generic.List<CmapFormat12Table.SequentialMapGroup>();

        for (uint index = 0; index < groupCount; index++)
        {
            CmapFormat12Table.SequentialMapGroup group = new CmapFormat12Table.SequentialMapGroup();
            group.StartCharCode = reader.ReadUInt32();
            group.EndCharCode = reader.ReadUInt32();
            group.StartGlyphId = reader.ReadUInt32();
            groupList.Add(group);
        }

        this.groups = groupList.ToArray();

        base.VisitBlock(reader);
    }

    /// <summary>
    /// Scans the groups in order, and a code inside a group maps linearly: a group 65–90 starting
    /// at glyph 10 gives code 67 glyph 12. A code below the current group's start stops the scan
    /// early because the groups are taken to be ascending, and an unmatched code returns glyph 0.
    /// </summary>
    public override int GetGlyphIndex(int charCode)
    {
        for (int index = 0; index < this.groups.Length; index++)
        {
            if ((charCode >= this.groups[index].StartCharCode) && (charCode <= this.groups[index].EndCharCode))
            {
                return (int)(this.groups[index].StartGlyphId + charCode - this.groups[index].StartCharCode);
            }
            else if ((charCode < this.groups[index].EndCharCode) && (charCode < this.groups[index].StartCharCode))
            {
                break; // The encodings map has ranges in the ascending order. Exiting...
            }
        }

        return 0;
    }

    internal override EncodingTable ResolveReference(SparseTable offsets)
    {
        EncodingTable table = new EncodingTable(((ObjectRecordCollection)GetCodec()).HasRecords());

        int groupIndex;
        uint charCode;

        for (groupIndex = 0; (groupIndex < this.groups.Length); groupIndex++)
        {
            for (charCode = this.groups[groupIndex].StartCharCode; (charCode <= this.groups[groupIndex].EndCharCode); charCode++)
            {
                int glyphId = (int)(this.groups[groupIndex].StartGlyphId + charCode - this.groups[groupIndex].StartCharCode);
                // The offsets table supplies the index and offset stored with each char and glyph
                // pair.
                IndexedOffset2 entry = offsets.GetEntry(glyphId);
                IntValueQuad value = new IntValueQuad((int)(charCode), glyphId, entry.index, entry.offset);
                table.Add(value);

                // When the quad reports a second value of 0 (glyphId was passed second), it also
                // becomes the table default.
                if (value.GetSecondValue() == 0)
                {
                    table.SetDefault(value);
                }

                // This break stops the uint counter at EndCharCode, so an end of uint.MaxValue
                // cannot wrap charCode to 0 and loop forever.
                if (charCode == this.groups[groupIndex].EndCharCode)
                {
                    break;
                }
            }
        }

        return table;
    }

    private sealed class SequentialMapGroup
    {
        public uint StartCharCode;
        public uint EndCharCode;
        public uint StartGlyphId;
    }
}
