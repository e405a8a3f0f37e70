/*
 * Channel entry named hIST at a given offset and length, exposing a ColorIndexTable and a list of
 * 16-bit ids that starts empty.
 */
using System.Collections.Generic;

internal sealed class GlyphListTable : ChannelTypeBase
{
    private ColorIndexTable paletteHist;
    private List<ushort> paletteHistogram = new List<ushort>();

    internal GlyphListTable(long offset, int length) : base(offset, length)
    {
    }

    public ColorIndexTable GetCoverage()
    {
        return paletteHist;
    }

    public int GetGlyphCount()
    {
        return paletteHistogram.Count;
    }

    /// <summary>
    /// ToArray returns a new array, so callers cannot change the list.
    /// </summary>
    public ushort[] GetGlyphIdArray()
    {
        return paletteHistogram.ToArray();
    }

    internal override string GetChannelName()
    {
        return "hIST";
    }
}
