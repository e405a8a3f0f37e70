/*
 * Holds a JPEG image's pixels as one row-major int array of Width × Height ARGB values, sized at
 * construction and initially zero. Saving copies values into the array row by row. Loading hands
 * the whole array and the bounds' top-left and bottom-right corners to the partial loader. Palette
 * and raw-data access are not supported.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

internal sealed class JpegRasterLoader : IRasterImageData, IArgbPixelWriter, IRasterImageArgb32PixelLoader,
    IRasterImageRawDataLoader, IPixelLoaderSource, IDisposable
{
    private readonly Rectangle bounds;

    private readonly int[] pixels;

    public JpegRasterLoader(JpegImage image)
    {
        this.bounds = image.Bounds;
        this.pixels = new int[image.Width * image.Height];
    }

    public Rectangle GetBounds() => this.bounds;

    public int[] GetPixels() => this.pixels;

    public bool IsRawDataAvailable
        => false;

    public RawDataSettings RawDataSettings
        => null;

    public IColorPalette GetPalette()
        => throw new NotSupportedException();

    public void SetPalette(IColorPalette palette)
        => throw new NotSupportedException();

    public void Dispose()
    { }

    public void LoadPartialArgb32Pixels(Rectangle area,
        IPartialArgb32PixelLoader loader)
    {
        loader.Process(area, this.GetPixels(), this.GetBounds().Location,
            new Point(this.GetBounds().Right, this.GetBounds().Bottom));
    }

    public void LoadRawData(
        Rectangle area,
        RawDataSettings rawDataSettings,
        IPartialRawDataLoader loader)
    {
        throw new NotSupportedException();
    }

    public void SaveArgb32Pixels(
        Rectangle area,
        int[] values)
    {
        int src = 0;

        for (int y = area.Y; y < area.Bottom; y++)
        {
            // Each target index is y × bounds width + x; with width 10, area (2,1,3,2) fills
            // indices 12–14 then 22–24, taking values in order.
            int dt = y * this.GetBounds().Width;

            for (int x = area.X; x < area.Right; x++)
                this.GetPixels()[dt + x] = values[src++];
        }
    }
}
