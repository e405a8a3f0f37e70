using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;

internal sealed class CmapFormat4 : CharEncoder
{
    private CmapFormat4.CmapSegment[] segments;
    private ushort[] glyphIdArray;
    private long minimumOffset;
    private int[] subHeaderKeys = new int[256];

    public CmapFormat4(ushort platformID, ushort encodingID, ContentWriterBase table)
        : base(platformID, encodingID, table)
    { }

    [AutoporterFlag(true)]
    internal override void VisitIq(FontReader reader)
    {
        // Read format
        reader.apez();
        // Read length
        reader.apez();

        // 256 sub header key read
        int i, j;
        long m, o;
        Hashtable keyTable = new Hashtable();
        for (i = 0; i < 256; i++)
        {
            this.subHeaderKeys[i] = reader.apez();
            keyTable[this.subHeaderKeys[i]] = null;
        }

        // A 256-element array of subHeader keys is used to map
        // high bytes to appropriate subHeader.
        // The value of the array element corresponding to the high byte is
        // the subHeader index * 8.
        this.segments = new CmapFormat4.CmapSegment[keyTable.Count];

        this.minimumOffset = reader.hth().Length - 1;
        o = 0;
        for (i = 0; i < this.segments.Length; i++)
        {
            this.segments[i] = new CmapFormat4.CmapSegment();
            // First byte code of this subheader.
            this.segments[i].StartCode = reader.apez();
            // Low byte code of subheader.
            this.segments[i].EntryCount = reader.apez();
            // Amount added to glyphIdArray value.
            this.segments[i].IdDelta = reader.apey();
            // Byte offset to glyphIdArray
            this.segments[i].IdRangeOffset = reader.apez();
            // Save position.
            // IdRangeOffset counts from the start of its own word, two bytes back.
            this.segments[i].GlyphOffset = reader.hth().Position - 2;
            // Save current end (to calc minimum start)
            long start = this.segments[i].GlyphOffset + this.segments[i].IdRangeOffset;
            long end = start + ((long)this.segments[i].EntryCount * 2);
            if (start < this.minimumOffset)
            {
                this.minimumOffset = start;
            }

            if (end > o)
            {
                o = end;
            }
        }

        this.glyphIdArray = new ushort[((o) - this.minimumOffset) / 2];

        reader.hth().Seek(this.minimumOffset, SeekOrigin.Begin);
        for (m = 0; m < this.glyphIdArray.Length; m++)
        {
            this.glyphIdArray[m] = reader.apez();
        }

        base.VisitIq(reader);
    }

    public override int MeasureChar(char charCode)
    {
        int glyphCode;
        byte low;
        byte[] bytes = charCode > 0xFF ? new byte[] { (byte)(charCode >> 8), (byte)charCode } : new byte[] { (byte)charCode, 0 };
        if (!this.IsLegacyVersion())
        {
            bytes = this.EncodeChar(charCode);
        }

        byte high = bytes[0];

        int keyTableIndex;

        if (bytes.Length > 1)
        {
            keyTableIndex = this.subHeaderKeys[(int)high] / 8;
            if (keyTableIndex == 0)
            {
                low = high;
            }
            else
            {
                low = bytes[1];
            }
        }
        else
        {
            keyTableIndex = 0;
            low = high;
        }

        if (keyTableIndex < 0 || keyTableIndex >= this.segments.Length)
        {
            return 0;
        }

        CmapFormat4.CmapSegment header = this.segments[keyTableIndex];
        if (header.StartCode <= low && low < header.StartCode + header.EntryCount)
        {
            // Pull out our value from the glyphIdArray
            long glyphIndex = ((long)header.GlyphOffset + header.IdRangeOffset - this.minimumOffset) / 2 + (low - header.StartCode);
            if (glyphIndex < 0 || glyphIndex >= this.glyphIdArray.Length)
            {
                return 0;
            }

            glyphCode = (this.glyphIdArray[glyphIndex]);

            if (glyphCode != 0)
            {
                // Need to add idDelta
                glyphCode += header.IdDelta;

                // Modulo 65536
                glyphCode %= 65536;
            }

            return glyphCode;
        }

        return 0;
    }

    internal override CharMap CreateRecordHandler(LinearLookupTable fontForge)
    {
        int i = 0;
        char c;
        CharMap coverageTable = new CharMap(((EntryTable)this.GetOwner()).HasEntries());
        for (c = (char)0; c <= char.MaxValue; c++)
        {
            i = this.MeasureChar(c);
            if (i > 0)
            {
                // Create maping between glyph and character code.
                GlyphRecord mapping_character2glyph;
                IndexPair glyph = fontForge.GetEntry(i);
                mapping_character2glyph = new GlyphRecord(c, i, glyph.unsignedPart, glyph.signedPart);
                coverageTable.tug(mapping_character2glyph);
                if (mapping_character2glyph.GetFirstValue() == 0)
                    coverageTable.tuh(mapping_character2glyph);
            }

            if (c >= char.MaxValue)
            {
                break;
            }
        }

        return coverageTable;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    private struct CmapSegment
    {
        /// <summary>
        /// First character code of this subrange.
        /// </summary>
        public ushort StartCode;
        /// <summary>
        /// Number of character codes in the subrange.
        /// </summary>
        public ushort EntryCount;
        /// <summary>
        /// Delta for all character codes in the subrange.
        /// </summary>
        public short IdDelta;
        /// <summary>
        /// Offset in bytes from the beginning of the rangeOffset field to the beginning
        /// of the glyphIdArray.
        /// </summary>
        public ushort IdRangeOffset;

        public long GlyphOffset;
    }
}
