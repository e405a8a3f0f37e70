/*
 * Writes a rectangle of buffered pixels to a target image. Subclasses store a buffer and the
 * region it covers through SetBuffer and SetRegion. Process then writes either the whole buffer or
 * a copied sub-rectangle of it.
 */
using System;

internal abstract class BufferedRegionWriter : IProcessor2
{
    protected readonly RasterImageBase target;
    private BlockRegion region;
    private int[] buffer;

    public abstract void Render(BlockRegion area, Aspose.Drawing.Bitmap bitmap, int[] pixels);

    public BufferedRegionWriter(RasterImageBase image)
    {
        target = image;
    }

    protected BlockRegion GetRegion()
    {
        return region;
    }

    protected void SetRegion(BlockRegion value)
    {
        region = value;
    }

    protected int[] GetBuffer()
    {
        return buffer;
    }

    protected void SetBuffer(int[] value)
    {
        buffer = value;
    }

    /// <summary>
    /// Process reads the stored region and buffer, so both must describe the same pixels before it
    /// is called. The buffer is read as rows of region.c() pixels.
    /// </summary>
    public void Process(BlockRegion area)
    {
        // When the area matches the stored region on n, B, b and m, the buffer is passed through
        // without copying.
        if (area.n() == region.n() && area.B() == region.B() && area.b() == region.b() && area.m() == region.m())
        {
            target.WritePixels(area, GetBuffer());
            return;
        }
        int[] array;
        try
        {
            // A size overflow from the allocation surfaces as OutOfMemoryException.
            array = new int[(long)area.c() * (long)area.t()];
        }
        catch (OverflowException)
        {
            throw new OutOfMemoryException();
        }
        int[] source = GetBuffer();
        for (int i = area.B(); i < area.m(); i++)
        {
            // Worked example: with region n=0, B=0, c=100 and area n=10, B=5, c=20, row 5 copies
            // source 10..29 to target 0, and row 6 copies source 110..129 to target 20.
            int columnOffset = area.n() - region.n();
            int rowOffset = (i - region.B()) * region.c();
            int sourceIndex = columnOffset + rowOffset;
            int targetIndex = (i - area.B()) * area.c();
            Array.Copy(source, sourceIndex, array, targetIndex, area.c());
        }
        target.WritePixels(area, array);
    }
}
