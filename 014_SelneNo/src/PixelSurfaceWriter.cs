/*
 * Fills a rectangle with colours from a GradientColorMapper built from a style and the bounds'
 * size, then passes the resulting ARGB ints to the wrapped pixel writer.
 */
using SelneNo;

[Label]
internal sealed class PixelSurfaceWriter : IPixelSource
{
    private readonly IArgbPixelWriter pixelWriter;
    private GradientColorMapper colorMapper;

    internal PixelSurfaceWriter(IArgbPixelWriter writer, Rectangle bounds, IStyledObject style)
    {
        this.pixelWriter = writer;
        this.colorMapper = new GradientColorMapper(style, bounds.Width, bounds.Height);
    }


    public void SavePixels(Rectangle area)
    {
        int[] pixels = new int[(area.Height)*(area.Width)];
        for (int row = 0; row < area.Height; row++)
        {
            for (int column = 0; column < area.Width; column++)
            {
                // Row-major order: in an area 5 wide, column 2 of row 1 lands at index 1*5+2 = 7.
                // The mapper receives coordinates relative to the area's origin.
                pixels[((row)*(area.Width)) + column] = colorMapper.Map(column, row);
            }
        }

        pixelWriter.SaveArgb32Pixels(area, pixels);
    }
}
