/*
 * Builds a scaled copy of a pixel array once in the constructor, then fills requested tiles from
 * it, repeating the copy across each tile. The settings give the scale as a percentage. When the
 * scale is not 1, the pixels go through a resampling filter, Lanczos by default, into a temporary
 * image; otherwise they are taken as they are. RenderTile picks source pixels by wrapping tile
 * coordinates around the scaled size and passes every tile to the writer.
 */
using System;
using SelneNo;

[Label]
internal sealed class ResizedPixelBuffer : IPixelSource
{
    private readonly IArgbPixelWriter writer;

    private readonly int[] pixels;

    private IPictureSettings settings;

    private Rectangle bounds;

    private int scaledWidth;

    private int scaledHeight;

    internal ResizedPixelBuffer(IArgbPixelWriter writer, Rectangle bounds, IPictureSettings settings)
        : this(writer, bounds, settings, ResizeType.LanczosResample)
    {
    }

    private ResizedPixelBuffer(IArgbPixelWriter writer, Rectangle bounds, IPictureSettings settings, ResizeType resizeType)
    {
        this.writer = writer;
        this.settings = settings;
        this.bounds = bounds;
        double scale = this.settings.GetScale() / 100.0;
        // GetMinHeight and GetMaxHeight serve as the source width and height, so 200 by 100 at a
        // scale of 150 gives 300 by 150.
        scaledWidth = (int)Math.Round((double)settings.GetMinHeight() * scale);
        scaledHeight = (int)Math.Round((double)settings.GetMaxHeight() * scale);
        // Scales within 1.0E-4 of 1 skip resampling, so 100.005 percent keeps the pixels
        // unchanged.
        if (Math.Abs(scale - 1.0) > 1.0E-4)
        {
            Rectangle imageBounds = new Rectangle(0, 0, scaledWidth, scaledHeight);
            using (Argb32RasterImage image = new Argb32RasterImage(imageBounds))
            {
                using (ResampleFilter filter = ResampleFilter.CreateFilter(resizeType, settings.GetMinHeight(), settings.GetMaxHeight(), scaledWidth, scaledHeight, image.BackgroundColor, new OffsetPixelLoader(image), image.GetProcessingContext()))
                {
                    pixels = new int[scaledWidth * scaledHeight];
                    Rectangle sourceBounds = new Rectangle(0, 0, this.settings.GetMinHeight(), this.settings.GetMaxHeight());
                    filter.Process(sourceBounds, this.settings.GetSizes(), default(Point), new Point(sourceBounds.Width, sourceBounds.Height));
                    Argb32PixelLoader loader = new Argb32PixelLoader();
                    image.LoadPartialArgb32Pixels(imageBounds, loader);
                    pixels = loader.GetPixels();
                    return;
                }
            }
        }
        pixels = ArrayHelper2.CloneInt32s(this.settings.GetSizes());
    }

    public void RenderTile(Rectangle tile)
    {
        int[] result = new int[tile.Height * tile.Width];
        int width = scaledWidth;
        int height = scaledHeight;
        // An empty scaled size leaves the tile all zeros, and the tile is still written.
        if (width > 0 && height > 0)
        {
            // The offsets shift the tile origin. With width 100 and GetMinWidth 30, offsetX is 70,
            // so tile column 40 reads source column 110 % 100 = 10.
            int offsetX = width - settings.GetMinWidth();
            int offsetY = height - settings.GetMaxWidth();
            int[] source = pixels;
            for (int i = 0; i < tile.Height; i++)
            {
                int row = Math.Abs(offsetY + i) % height;
                for (int j = 0; j < tile.Width; j++)
                {
                    int column = Math.Abs(offsetX + j) % width;
                    result[i * tile.Width + j] = source[row * width + column];
                }
            }
        }
        writer.SaveArgb32Pixels(tile, result);
    }
}
