using System.Collections.Generic;

/// <summary>
/// Character map subtable that maps a contiguous range of character codes.
/// </summary>
internal sealed class TrimmedCmapSubtable : CharacterMap
{
    /// <summary>
    /// Glyph indices of the range.
    /// </summary>
    private ushort[] _glyphIds;

    /// <summary>
    /// First character code of the range.
    /// </summary>
    private uint startCode;

    /// <summary>
    /// Number of character codes in the range.
    /// </summary>
    private uint countCode;

    /// <summary>
    /// Instantiates new instance of <see cref="TrimmedCmapSubtable" />
    /// </summary>
    /// <param name="format">The table format.</param>
    /// <param name="width">The second table identifier.</param>
    /// <param name="dataStreamSource">Base dataStreamSource</param>
    internal TrimmedCmapSubtable(ushort format, ushort width, ResourceBlockStore dataStreamSource)
        : base(format, width, dataStreamSource)
    {
    }

    /// <summary>
    /// Loads direct mapping for a contiguous range of character codes.
    /// </summary>
    /// <param name="data">Represents data stream.</param>
    internal override void ReadSubtable(BigEndianReader2 data)
    {
        // Two 32-bit header fields before the range are read and discarded.
        data.ReadUInt32();
        data.ReadUInt32();
        startCode = data.ReadUInt32();
        countCode = data.ReadUInt32();
        var glyphIds = new List<ushort>();

        for (uint i = 0; i < countCode; i++)
        {
            // Raw 16-bit reads are used here, unlike the 32-bit header fields.
            glyphIds.Add(data.ReadUInt16Raw());
        }

        _glyphIds = glyphIds.ToArray();

        base.ReadSubtable(data);
    }

    /// <summary>
    /// Gets the glyph index of a character code.
    /// </summary>
    /// <param name="charcode">Represents char code.</param>
    /// <returns>Returns the glyph index, or 0 when the code is outside the range.</returns>
    public override uint GetGlyphIndex(uint charcode)
    {
        // Codes below the start or at or beyond start plus count map to glyph 0.
        if ((charcode < startCode) || (charcode >= startCode + countCode))
        {
            return 0;
        }

        return _glyphIds[charcode - startCode];
    }
}
