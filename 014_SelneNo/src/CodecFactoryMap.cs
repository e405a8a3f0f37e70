/*
 * Builds a map from each entry's ColorIndex to an IBufferFilter. The filter is chosen by comparing
 * the entry's NibblesHigh and NibblesLow with the raster width and height. GetHandler looks
 * filters up by the same key.
 */
using System.Collections.Generic;

internal sealed class CodecFactoryMap
{
    private readonly Dictionary<int, IBufferFilter> handlers;

    public CodecFactoryMap(NibbleRecord[] entries, int rasterWidth, int rasterHeight)
    {
        this.handlers = new Dictionary<int, IBufferFilter>();
        for (var i = 0; i < entries.Length; i++)
        {
            var entry = entries[i];
            // Tests run in order and the first match wins. Equal size gives IdentityFilter. Double
            // width with the same height gives BlockReference or HorizontalBlockFilter, depending
            // on MarginLeft. Double in both gives QuarterBlockFilter or RegionRequest. Exact
            // divisors give StreamSegment. For example, raster 8x4 with entry 4x4 takes the second
            // case, not the divisor case.
            if (entry.NibblesHigh() == rasterWidth && entry.NibblesLow() == rasterHeight)
            {
                // Dictionary.Add throws ArgumentException if two entries share a ColorIndex.
                this.handlers.Add((int)entry.ColorIndex(), new IdentityFilter());
            }
            else if (entry.NibblesHigh()*2 == rasterWidth && entry.NibblesLow() == rasterHeight)
            {
                if (entry.MarginLeft() < 2)
                {
                    this.handlers.Add((int)entry.ColorIndex(), new BlockReference(entry, i));
                }
                else
                {
                    this.handlers.Add((int)entry.ColorIndex(), new HorizontalBlockFilter(entry, i, rasterHeight));
                }
            }
            else if (entry.NibblesHigh()*2 == rasterWidth && entry.NibblesLow()*2 == rasterHeight)
            {
                if (entry.MarginLeft() < 2)
                {
                    this.handlers.Add((int)entry.ColorIndex(), new QuarterBlockFilter(entry, i));
                }
                else
                {
                    this.handlers.Add((int)entry.ColorIndex(), new RegionRequest(entry, i, rasterHeight));
                }
            }
            else if (rasterWidth % entry.NibblesHigh() == 0 && rasterHeight % entry.NibblesLow() == 0)
            {
                this.handlers.Add(
                    (int)entry.ColorIndex(),
                    new StreamSegment(
                        entry, i, rasterWidth, rasterHeight));
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an entry whose size matched no case, since the constructor
    /// stored nothing for it.
    /// </summary>
    public IBufferFilter GetHandler(NibbleRecord entry)
    {
        return this.handlers[(int)entry.ColorIndex()];
    }
}
