/*
 * Draws the 32-bit int pixels of a bitmap data reader. Each draw method splits the requested
 * bounds into buffer segments and hands each segment's bounds and pixels to a filler, as Color
 * values, raw ints or unpacked bytes. The constructor may invert the whole buffer once, in place,
 * before any drawing.
 */
using System;
using System.Collections.Generic;

internal sealed class PixelTileWriter : ZenviNor.DisposableObject, IBoundsHandler, IRegionRenderer
{
    private readonly BitmapDataReader reader;
    public PixelTileWriter(BitmapDataReader a)
    {
        this.reader = a;
        this.VerifyBuffer();
    }

    public bool GetIsEmpty() => false;
    public RenderOptions6 GetRegion() => throw new NotSupportedException();
    public int BitDepth() => 32;
    /// <summary>
    /// Availability follows the reader's lock state rather than anything held here.
    /// </summary>
    public bool IsAvailable() => this.reader.IsLocked();
    public void WriteColorTiles(ZenviNor.Rectangle bounds, IGradientFiller graphics)
    {
        foreach (BufferSegment3<int> segment in this.reader.GetBuffer().GetSegments(bounds, true))
        {
            ZenviNor.Color[] drawColors = ColorUtilities.ToColorArray(segment.Pixels);
            // The end point passed is the segment's right and bottom edge, and the start point is
            // its top-left location.
            graphics.Fill(segment.Bounds, drawColors, segment.Bounds.Location, new ZenviNor.Point(segment.Bounds.Right, segment.Bounds.Bottom));
        }
    }
    public void Draw(ZenviNor.Rectangle bounds, IRegionFiller graphics)
    {
        foreach (BufferSegment3<int> segment in this.reader.GetBuffer().GetSegments(bounds, true))
            graphics.FillRegion(segment.Bounds, segment.Pixels, segment.Bounds.Location, new ZenviNor.Point(segment.Bounds.Right, segment.Bounds.Bottom));
    }
    public void Render(ZenviNor.Rectangle bounds, RenderOptions6 property, IRenderOptions2 graphics)
    {
        foreach (BufferSegment3<int> segment in this.reader.GetBuffer().GetSegments(bounds, true))
        {
            // Four bytes per pixel, most significant byte first: 0x11223344 becomes 0x11, 0x22,
            // 0x33, 0x44.
            byte[] drawColors = new byte[segment.Pixels.Length * 4];
            int offset = 0;
            for (int index = 0; index < segment.Pixels.Length; ++index)
            {
                int pixel = segment.Pixels[index];
                drawColors[offset++] = (byte)(pixel >> 24);
                drawColors[offset++] = (byte)(pixel >> 16);
                drawColors[offset++] = (byte)(pixel >> 8);
                drawColors[offset++] = (byte)pixel;
            }
            graphics.FillRegion(segment.Bounds, drawColors, segment.Bounds.Location, new ZenviNor.Point(segment.Bounds.Right, segment.Bounds.Bottom));
        }
    }
    private void VerifyBuffer()
    {
        StringHasher2.ComputeHash(typeof(MultiPageImage).FullName);
        // When the check reports true, every buffer value is bitwise inverted, so 0x00FF00FF
        // becomes 0xFF00FF00; otherwise the buffer is left untouched.
        if (!RasterCheck.IsInvalidPattern())
            return;
        int count = this.reader.GetBuffer().Count;
        IList<int> intList = this.reader.GetBuffer();
        for (int index = 0; index < count; ++index)
        {
            int num = intList[index];
            intList[index] = ~num;
        }
    }
}
