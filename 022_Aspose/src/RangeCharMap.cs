using System;
using System.Collections.Generic;

/// <summary>
/// Character map with high-byte sub-headers.
/// </summary>
internal sealed class RangeCharMap : CharacterMap
{
    /// <summary>
    /// A sub-header range.
    /// </summary>
    private struct GlyphRange
    {
        /// <summary>
        /// The start
        /// </summary>
        public ushort startCode;

        /// <summary>
        /// The count of codes
        /// </summary>
        public ushort codeCount;

        /// <summary>
        /// The delta
        /// </summary>
        public short idDelta;

        /// <summary>
        /// The range offset
        /// </summary>
        public ushort idRangeOffset;

        /// <summary>
        /// The position of the range offset
        /// </summary>
        public long idRangeAddress;
    }

    /// <summary>
    /// The ranges
    /// </summary>
    private GlyphRange[] ranges;

    /// <summary>
    /// The sub-header keys
    /// </summary>
    private int[] subHeaderKeys = new int[256];

    /// <summary>
    /// The ids
    /// </summary>
    private ushort[] glyphIds;

    /// <summary>
    /// The ids offset
    /// </summary>
    private long glyphIdsOffset;

    /// <summary>
    /// Initializes a new instance of the <see cref="RangeCharMap"/> class.
    /// </summary>
    /// <param name="format">The format.</param>
    /// <param name="length">The length.</param>
    /// <param name="owner">The owner.</param>
    internal RangeCharMap(ushort format, ushort length, ResourceBlockStore owner) : base(format, length, owner)
    {
    }

    /// <summary>
    /// Loads the table from the reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal override void LoadTable(BigEndianReader2 reader)
    {
        reader.ReadUInt16Raw();
        reader.ReadUInt16Raw();
        int rangeIndex, keyIndex;
        long glyphIndex, maxAddress;
        Dictionary<int, int> distinctKeys = new Dictionary<int, int>();
        for (keyIndex = 0; keyIndex < subHeaderKeys.Length; keyIndex++)
        {
            this.subHeaderKeys[keyIndex] = reader.ReadUInt16Raw();
            distinctKeys[this.subHeaderKeys[keyIndex]] = 0;
        }

        this.ranges = new GlyphRange[distinctKeys.Count];
        this.glyphIdsOffset = reader.GetLength() - 1;
        maxAddress = 0;
        for (rangeIndex = 0; rangeIndex < this.ranges.Length; rangeIndex++)
        {
            this.ranges[rangeIndex] = new GlyphRange();
            this.ranges[rangeIndex].startCode = reader.ReadUInt16Raw();
            this.ranges[rangeIndex].codeCount = reader.ReadUInt16Raw();
            this.ranges[rangeIndex].idDelta = reader.ReadInt16();
            this.ranges[rangeIndex].idRangeOffset = reader.ReadUInt16Raw();
            // idRangeOffset counts from the start of its own word, two bytes back.
            this.ranges[rangeIndex].idRangeAddress = reader.GetPosition() - 2;
            long start = ranges[rangeIndex].idRangeAddress + ranges[rangeIndex].idRangeOffset;
            long end = start + ranges[rangeIndex].codeCount * 2;
            if (start < this.glyphIdsOffset)
                this.glyphIdsOffset = start;
            if (end > maxAddress)
                maxAddress = end;
        }

        this.glyphIds = new ushort[(maxAddress - this.glyphIdsOffset) / 2];
        reader.SetPosition(this.glyphIdsOffset);
        for (glyphIndex = 0; glyphIndex < this.glyphIds.Length; glyphIndex++)
            this.glyphIds[glyphIndex] = reader.ReadUInt16Raw();
        base.LoadTable(reader);
    }

    /// <summary>
    /// Gets the glyph index of a character.
    /// </summary>
    /// <param name="character">The character.</param>
    /// <returns>character glyph index</returns>
    public override uint GetGlyphIndex(uint character)
    {
        int glyph;
        int glyphId;
        GlyphRange range;
        byte code;
        byte[] bytes = character > 0xFF ? new byte[] { (byte)(character >> 8), (byte)character } : new byte[] { (byte)character, 0 };
        if (!this.arzs())
        {
            bytes = this.wdi((char)character);
        }

        byte highByte = bytes[0];
        int rangeIndex;
        if (bytes.Length > 1)
        {
            rangeIndex = this.subHeaderKeys[highByte] / 8;
            code = rangeIndex == 0 ? highByte : bytes[1];
        }
        else
        {
            rangeIndex = 0;
            code = highByte;
        }

        range = this.ranges[rangeIndex];
        if (range.startCode <= code && code < range.startCode + range.codeCount)
        {
            glyphId = this.glyphIds[(range.idRangeAddress + range.idRangeOffset - this.glyphIdsOffset) / 2 + (code - range.startCode)];
            if (glyphId != 0)
            {
                glyph = glyphId + range.idDelta;
                glyph %= 65536;
            }
            else
            {
                glyph = 0;
            }

            return (uint)glyph;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Gets the mapped code points.
    /// </summary>
    public override List<uint> GetCodePoints()
    {
        List<uint> codePoints = new List<uint>();
        ushort highByte;
        uint lowByte;
        int rangeIndex;
        for (highByte = 0; highByte <= 255; highByte++)
        {
            if (this.subHeaderKeys[highByte] == 0)
            {
                if (this.glyphIds[highByte] != 0)
                {
                    codePoints.Add(highByte);
                }
            }
            else
            {
                rangeIndex = this.subHeaderKeys[highByte] / 8;
                for (lowByte = this.ranges[rangeIndex].startCode; lowByte < this.ranges[rangeIndex].startCode + this.ranges[rangeIndex].codeCount; lowByte++)
                {
                    codePoints.Add((uint)(highByte << 8) | lowByte);
                }
            }
        }

        return codePoints;
    }
}
