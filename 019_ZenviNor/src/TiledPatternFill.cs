/*
 * Fills requested areas by repeating a tile of pixel values and passes the result to a layout
 * writer. The constructor builds the tile once. At a scale of 1 it copies the option's breakpoints
 * array. Otherwise it resamples that array to the scaled size through a temporary in-memory image.
 * SetBounds then wraps each area coordinate into the tile, shifted by the difference between the
 * tile size and the option's width and height.
 */
using System;

[StringValue]
internal sealed class TiledPatternFill : IBoundsAware
{
    private readonly ILayoutWriter writer;
    private readonly int[] pixels;
    private IPageOptions options;
    private ZenviNor.Rectangle bounds;
    private int tileWidth;
    private int tileHeight;

    private TiledPatternFill(ILayoutWriter writer, ZenviNor.Rectangle bounds, IPageOptions options, ImageTransform transform)
    {
        this.writer = writer;
        this.options = options;
        this.bounds = bounds;
        // GetOpacity divided by 100 scales GetRows and GetColumns into the tile size: 50 with 16
        // and 8 gives an 8 by 4 tile. Math.Round rounds halves to even, so 2.5 becomes 2.
        double scale = this.options.GetOpacity() / 100d;
        tileWidth = (int)Math.Round(options.GetRows() * scale);
        tileHeight = (int)Math.Round(options.GetColumns() * scale);
        if (Math.Abs(scale - 1d) > 0.0001)
        {
            ZenviNor.Rectangle tileRect = new ZenviNor.Rectangle(0, 0, tileWidth, tileHeight);
            using (MemoryRasterImage image = new MemoryRasterImage(tileRect))
            {
                OffsetRenderer renderer = new OffsetRenderer((ILayoutWriter)image);
                using (ResamplerBase resampler = ResamplerBase.CreateResampler(transform, options.GetRows(), options.GetColumns(), tileWidth, tileHeight, image.GetBackgroundColor(), renderer, CacheNode.Root.CreateChild()))
                {
                    pixels = new int[tileWidth * tileHeight];
                    ZenviNor.Rectangle source = new ZenviNor.Rectangle(0, 0, this.options.GetRows(), this.options.GetColumns());
                    resampler.FillRegion(source, this.options.GetBreakpoints(), default(ZenviNor.Point), new ZenviNor.Point(source.Width, source.Height));
                    BoundsState2 state = new BoundsState2();
                    image.Draw(tileRect, state);
                    pixels = state.GetIndices();
                }
            }
        }
        else
        {
            pixels = ArrayHelper.CloneInts(this.options.GetBreakpoints());
        }
    }

    public void SetBounds(ZenviNor.Rectangle area)
    {
        int[] buffer = new int[area.Height * area.Width];
        int width = tileWidth;
        int height = tileHeight;
        // A tile with zero width or height leaves the buffer all zeros, and the zeros are still
        // passed to the writer.
        if (width > 0 && height > 0)
        {
            int offsetX = width - options.GetWidth();
            int offsetY = height - options.GetHeight();
            int[] tile = pixels;
            for (int y = 0; y < area.Height; y++)
            {
                // Math.Abs keeps the index in range for negative sums: offset -1 at y 0 with
                // height 4 gives row 1.
                int row = Math.Abs(offsetY + y) % height;
                for (int x = 0; x < area.Width; x++)
                {
                    int column = Math.Abs(offsetX + x) % width;
                    buffer[y * area.Width + x] = tile[row * width + column];
                }
            }
        }
        writer.Layout(area, buffer);
    }
}
