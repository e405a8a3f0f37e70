/*
 * Fills a rectangle with one ARGB color by building a full pixel array and passing it, together
 * with the area, to the saver.
 */
using System;
using Aspose.PSD;

internal sealed class RectangleFiller : IRegionSetter
{
    private readonly IArgbPixelSaver saver;
    private readonly int color;

    internal RectangleFiller(IArgbPixelSaver saver, int color)
    {
        this.saver = saver;
        this.color = color;
    }

    public void SetRegion(Rectangle area)
    {
        int count = area.Height * area.Width;
        int[] pixels = new int[count];
        int shortSide = Math.Min(area.Width, area.Height);
        int longSide = Math.Max(area.Width, area.Height);

        int[] line = new int[shortSide];
        for (int i = 0; i < shortSide; i++)
        {
            line[i] = this.color;
        }

        const int bytesPerPixel = 4;
        // Copies a line of shortSide pixels longSide times. Since shortSide × longSide equals the
        // area, the array is filled either way; a 3×5 area, for example, copies 3 pixels five
        // times. A zero-sized area still reaches the saver with an empty array.
        for (int i = 0; i < longSide; i++)
        {
            Buffer.BlockCopy(line, 0, pixels, i * shortSide * bytesPerPixel, shortSide * bytesPerPixel);
        }

        this.saver.SaveArgb32Pixels(area, pixels);
    }
}
