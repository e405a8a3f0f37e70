/*
 * Holds a region as a bounding rectangle plus a list of rectangles, filled from one of two binary
 * layouts. ReadRegions decodes banded data from a BigEndianReader, and ReadRegionsFrom reads a
 * count followed by plain rectangles from a PsdBinaryReader. Both skip the header fields they do
 * not keep and clear the list first, so each call replaces the previous region.
 */
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Reads a region given as bounds and a list of rectangles.
/// </summary>
internal sealed class RectangleRegionReader : IPositionSetter
{
    private int position;
    private RectangleF bounds = RectangleF.Empty;
    private readonly List<RectangleF> rectangles = new List<RectangleF>();

    public RectangleRegionReader()
    {
    }

    /// <summary>
    /// Each band gives count, top and bottom, then count/2 left/right pairs. Each pair becomes one
    /// rectangle spanning top to bottom; e.g. top 10, bottom 20 and the pair 3..8 add (3, 10, 5,
    /// 10).
    /// </summary>
    internal void ReadRegions(BigEndianReader reader)
    {
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt32();
        reader.ReadInt16();
        int bandCount = reader.ReadInt16();
        reader.ReadInt16();
        bounds = reader.ReadRectangleReversed();
        rectangles.Clear();
        for (int band = 0; band < bandCount; band++)
        {
            int count = reader.ReadUInt16();
            int top = reader.ReadUInt16();
            int bottom = reader.ReadUInt16();
            for (int i = 0; i < count / 2; i++)
            {
                int left = reader.ReadUInt16();
                int right = reader.ReadUInt16();
                rectangles.Add(new RectangleF(left, top, right - left, bottom - top));
            }

            // Consumes the value that ends each band, so the next band starts aligned.
            reader.ReadUInt16();
        }
    }

    internal void ReadRegionsFrom(PsdBinaryReader reader)
    {
        reader.ReadInt32();
        reader.ReadInt32();
        // The third header value is the rectangle count that drives the loop below.
        int count = reader.ReadInt32();
        reader.ReadInt32();
        bounds = reader.ReadRectangleF();
        rectangles.Clear();
        for (int i = 0; i < count; i++)
        {
            rectangles.Add(reader.ReadRectangleF());
        }
    }

    public ElementCategory GetCategory()
    {
        return ElementCategory.Region;
    }

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        position = value;
    }

    internal RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    internal List<RectangleF> GetRectangles()
    {
        return rectangles;
    }
}
