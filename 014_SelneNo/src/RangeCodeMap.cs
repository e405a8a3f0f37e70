internal sealed class RangeCodeMap : NameRecord2
{
    private ushort[] glyphIndexArray;

    private uint firstCode;

    private uint count;

    /// <summary>
    /// Initializes a new instance of the <see cref="RangeCodeMap"/> class.
    /// </summary>
    /// <param name="first">The first.</param>
    /// <param name="last">The last.</param>
    /// <param name="retVal">The ret val.</param>
    public RangeCodeMap(ushort first, ushort last, BinarySerializable retVal)
        : base(first, last, retVal)
    {
    }

    /// <summary>
    /// Reads the subtable from the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Performance optimization")]
    [PortingFlag(true)]
    internal override void Accept(BigEndianReader3 stream)
    {
        stream.ReadBigUInt32();
        stream.ReadBigUInt32();
        this.firstCode = stream.ReadBigUInt32();
        this.count = stream.ReadBigUInt32();
        var glyphIndices = new System.Collections.Generic.List<ushort>();

        for (uint i = 0; i < this.count; i++)
        {
            glyphIndices.Add(stream.ReadBigUInt16());
        }

        this.glyphIndexArray = glyphIndices.ToArray();

        base.Accept(stream);
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="glyphId">The glyph id.</param>
    /// <returns>The value.</returns>
    public override int GetGlyphIndex(char glyphId)
    {
        if (glyphId < this.firstCode || glyphId >= this.firstCode + this.count)
        {
            return 0;
        }

        return this.glyphIndexArray[glyphId - (int)this.firstCode];
    }

    /// <summary>
    /// Gets the all values.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <returns>The character map.</returns>
    internal override CharacterMap2 CreateHandle(ColumnTable table)
    {
        char code;
        CharacterMap2 glyphSet = new CharacterMap2(((CharacterMapTable)this.GetParent()).HasSymbolSubtable());

        for (uint c = this.firstCode; c < this.firstCode + this.count && c <= char.MaxValue; c++)
        {
            code = (char)c;
            int g = this.GetGlyphIndex(code);
            if (g != 0)
            {
                CharacterRangeInfo lookupValue;
                IfdEntryHeader metrics = table.GetColumn(g);
                lookupValue = new CharacterRangeInfo(code, g, metrics.anrp, metrics.valueType);
                glyphSet.Add(lookupValue);
                if (lookupValue.GetLowBound() == 0)
                {
                    glyphSet.SetFallback(lookupValue);
                }
            }
        }

        return glyphSet;
    }
}
