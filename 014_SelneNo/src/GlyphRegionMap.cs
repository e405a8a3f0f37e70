/*
 * Holds a region as clip bounds plus a list of rectangles, filled from one of two binary layouts.
 * It is exposed through IItemProvider as a Region item with a settable index.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class GlyphRegionMap : IItemProvider
{
    private int index;
    private RectangleF clipBounds = RectangleF.Empty;
    private readonly List<RectangleF> scans = new List<RectangleF>();

    internal void ReadRectangles(ShapeDataReader reader)
    {
        // The header fields before the scan count are read only to advance the reader.
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt32();
        reader.ReadInt16();
        int i, j, cury, left;
        int numScans = reader.ReadInt16();
        reader.ReadInt16();

        // clipping bounds
        clipBounds = reader.ReadReversedRectangle();

        // Cleared so a second read replaces the rectangles rather than adding to them.
        scans.Clear();

        // read scans
        for (i = 0; i < numScans; i++)
        {
            // Each scan is a count, a shared top and bottom, count left/right pairs, then one
            // trailing 16-bit value that is skipped.
            int count = reader.ReadUInt16();
            cury = reader.ReadUInt16();
            int boty = reader.ReadUInt16();
            for (j = 0; j < count; j++)
            {
                left = reader.ReadUInt16();
                int right = reader.ReadUInt16();

                // Example: top 10, bottom 20 and the pair 5, 15 give a rectangle at (5, 10) sized
                // 10 by 10.
                scans.Add(new RectangleF(left, cury, (right - left), (boty - cury)));
            }

            reader.ReadUInt16();
        }
    }

    internal void ReadBounds(GeometryReader reader)
    {
        reader.ReadInt32(); //unused
        reader.ReadInt32(); //unused
        // In this layout the rectangle count is the third 32-bit field, and rectangles are stored
        // whole as RectangleF values.
        int count = reader.ReadInt32();
        reader.ReadInt32(); //unused

        clipBounds = reader.ReadRectangleF();

        scans.Clear();

        for (int i = 0; i < count; ++i)
        {
            scans.Add(reader.ReadRectangleF());
        }
    }

    public PixelKind2 GetItem()
    {
        return PixelKind2.Region;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    internal RectangleF GetBounds()
    {
        return clipBounds;
    }

    internal void SetBounds(RectangleF value)
    {
        clipBounds = value;
    }

    internal List<RectangleF> GetRectangles()
    {
        // Returns the internal list itself, so changes made by the caller alter this region.
        return scans;
    }
}
