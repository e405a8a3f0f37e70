/*
 * Parses a color table block from a bit reader. First comes a header of 4-bit size fields and an
 * entry count. Then that many records follow, each trailed by a run of VersionInfo2 records whose
 * field widths the header sets. The base block's headerFlags decides which optional fields are
 * present and whether counts and identifiers take 16 or 32 bits.
 */
using System.Collections.Generic;

internal sealed class ColorTableSection : FlaggedBlock
{
    public byte IndexSize;

    public byte ColorSize;

    public byte OffsetSize;

    public byte AuxSize;

    public uint EntryCount;

    public ColorPaletteRecord3[] Entries;

    private List<ColorPaletteRecord3> entryList;

    public ColorTableSection(BitReader4 reader, ulong length) 
        : base(reader, 
              BlockKind.ColorTable,
              length)
    {
        // The three sizes are byte widths, multiplied by 8 when read; for example, IndexSize 2
        // makes every Minor field 16 bits wide.
        this.IndexSize = (byte)(reader.ReadBits(4));
        this.ColorSize = (byte)(reader.ReadBits(4));
        this.OffsetSize = (byte)(reader.ReadBits(4));
        // AuxSize exists only for headerFlags 1 and 2; other values still consume its 4 bits, so
        // the following fields stay at the same bit positions.
        if ((this.headerFlags == 1) || (this.headerFlags == 2))
        {
            this.AuxSize = (byte)(reader.ReadBits(4));
        }
        else
        {
            reader.SkipBits(4);
        }

        // For headerFlags above 2 neither branch runs, EntryCount stays 0 and no records are read.
        if (this.headerFlags < 2)
        {
            this.EntryCount = (uint)(reader.ReadBits(16));
        }
        else if (this.headerFlags == 2)
        {
            this.EntryCount = (uint)(reader.ReadBits(32));
        }

        // Every entry occupies at least six bytes (identifier, reserved and count fields).
        if ((ulong)this.EntryCount * 6UL > length)
        {
            // The product is taken in 64 bits, so a 32-bit count cannot overflow, and it is
            // checked before the array is allocated; for example, 100 entries need a length of at
            // least 600.
            throw new ImageException2("Color table entry count exceeds the section length.");
        }

        this.Entries = new ColorPaletteRecord3[this.EntryCount];
        for (int i = 0; i < this.EntryCount; i++)
        {
            this.Entries[i] = new ColorPaletteRecord3();
            if (this.headerFlags < 2)
            {
                this.Entries[i].identifier = (uint)(reader.ReadBits(16));
            }
            else if (this.headerFlags == 2)
            {
                this.Entries[i].identifier = (uint)(reader.ReadBits(32));
            }

            if ((this.headerFlags == 1) || (this.headerFlags == 2))
            {
                reader.SkipBits(12);
                this.Entries[i].flags = (byte)(reader.ReadBits(4));
            }
            this.Entries[i].reserved = (uint)(reader.ReadBits(16));
            this.Entries[i].length = (uint)(reader.ReadBits(this.OffsetSize * 8));
            this.Entries[i].checksum = (uint)(reader.ReadBits(16));
            // The field named checksum gives the number of VersionInfo2 records that follow this
            // entry's fixed fields.
            this.Entries[i].entries = new VersionInfo2[this.Entries[i].checksum];
            for (int j = 0; j < this.Entries[i].checksum; j++)
            {
                this.Entries[i].entries[j] = new VersionInfo2();
                if ((this.headerFlags == 1) || (this.headerFlags == 2))
                {
                    // Major is read only when AuxSize is nonzero; otherwise it keeps its default
                    // value.
                    if (this.AuxSize > 0)
                    {
                        this.Entries[i].entries[j].Major = (uint)(reader.ReadBits(this.AuxSize * 8));
                    }
                }
                this.Entries[i].entries[j].Minor = (uint)(reader.ReadBits(this.IndexSize * 8));
                this.Entries[i].entries[j].Patch = (uint)(reader.ReadBits(this.ColorSize * 8));
            }
        }

        // The list is filled from the array's elements, so replacing it through SetEntryList
        // leaves Entries and EntryCount unchanged.
        this.SetEntryList(new List<ColorPaletteRecord3>(this.Entries));
    }

    public string Describe3()
    {
        return string.Format
                            (
                                StringTable.GetString(1523032496),
                                type,
                                this.EntryCount
                            );
    }

    public List<ColorPaletteRecord3> GetEntryList()
    {
        return this.entryList;
    }


    public void SetEntryList(List<ColorPaletteRecord3> value)
    {
        this.entryList = value;
    }
}
