/*
 * Shrinks ARGB rows by box averaging and passes each finished output row to the pixel loader. The
 * PixelResampler gives, for each output row, the start and count of its source rows, and for each
 * output column, how many source pixels to merge. ReadPixelRows reads source rows through a
 * RowBuffer2 created on first use and averages them. Process forwards incoming scanlines to the
 * resampler, and the cache methods save or restore the resampler's state.
 */
using System;

internal sealed class PartialPixelRaster : ResizeLoaderBase, ICacheHolder
{
    private readonly SelneNo.IPartialArgb32PixelLoader pixelLoader;
    private readonly int pixelFormat;
    private readonly int scanLinePadding;
    private readonly int imageWidth;
    private readonly int imageHeight;
    private RowBuffer2 rowBuffer;
    private PixelResampler<int> resampler;

    public PartialPixelRaster(int width, int height, int scanLinePadding, int pixelFormat, SelneNo.IPartialArgb32PixelLoader loader, BufferPool2 source) : base(width, height, scanLinePadding, pixelFormat, loader, source)
    {
        this.imageWidth = width;
        this.imageHeight = height;
        this.scanLinePadding = scanLinePadding;
        this.pixelFormat = pixelFormat;
        this.pixelLoader = loader;
        this.resampler = new PixelResampler<int>(width, height, scanLinePadding, pixelFormat, GetInverseScaleX(), GetInverseScaleY(), loader);
    }

    public void ReadPixelRows(SelneNo.Rectangle r, SelneNo.RasterImage sourceImage)
    {
        var outputScanline = new int[scanLinePadding];
        if (rowBuffer == null)
        {
            var source = sourceImage.cwen().GetEffectiveLimitBytes();
            // The block size is the bytes in one source row, times the requested rows, divided by
            // the vertical scale and rounded up. A positive effective limit from the image caps
            // it; otherwise the block size is used as is.
            var blockSize = (int)Math.Ceiling(sourceImage.Width * sizeof(int) * r.Height / GetScaleY());
            var chunkSize = source <= 0 ? blockSize : (int)Math.Min(source, (long)blockSize);
            rowBuffer = new RowBuffer2(sourceImage, chunkSize);
        }

        int cachedRow = -1;
        long rowOffset = 0;
        var buffer = rowBuffer;
        int[] input = null;
        var loader = pixelLoader;
        // FindStartRow may start above r.Top so that outputScanline already holds the last
        // computed row. Rows with no source rows leave the scanline unchanged and so repeat that
        // row. Rows above r.Top are computed but never emitted.
        for (int y = FindStartRow(r.Top); y < r.Bottom; y++)
        {
            // Past the end of the contribution table, the current scanline is emitted for row y
            // and the method returns, ending the rectangle early.
            if (resampler.GetContributions().Length <= y)
            {
                loader.Process(new SelneNo.Rectangle(0, y, r.Width, 1), outputScanline, new SelneNo.Point(0, y), new SelneNo.Point(r.Width, y + 1));
                return;
            }

            var contribution = resampler.GetContributions()[y];

            int opacity = contribution.GetLength();

            // A first row with zero length is given one source row, so the first emitted row is
            // actually computed.
            opacity = opacity == 0 && y == r.Top ? 1 : opacity;
            int opSourcePosition = 0;
            int op = 0;
            for (int x = 0; x < r.Width; x++)
            {
                int xRes = resampler.GetPixelCounts()[x];
                int avgA = 0, avgR = 0, avgG = 0, avgB = 0;
                int sy = contribution.GetStart();
                int skipped = 0;

                for (int y3 = 1; y3 <= opacity; y3++)
                {
                    // A source row is fetched only when the row changes, and rows past the image
                    // bottom are clamped to the last row.
                    if (sy != cachedRow)
                    {
                        if (sy >= sourceImage.Height)
                        {
                            sy = sourceImage.Height - 1;
                        }

                        cachedRow = sy;
                        rowOffset = buffer.bsku(cachedRow);
                        input = buffer.bsks();
                    }

                    long offset = rowOffset + opSourcePosition;
                    for (int x3 = 1; x3 <= xRes; x3++)
                    {
                        int argb = input[offset];
                        int alpha = (argb >> 24) & 0xFF;
                        if (alpha == 0)
                        {
                            skipped++;
                        }

                        avgA += (byte)alpha;

                        if (alpha > 0)
                        {
                            avgR += (byte)(argb >> 16);
                            avgG += (byte)(argb >> 8);
                            avgB += (byte)(argb);
                        }

                        offset++;
                    }

                    sy++;
                }

                // A column with no source pixels copies the pixel to its left.
                if (opacity > 0 && xRes > 0)
                {
                    var pixels = xRes * opacity;
                    byte resultAlpha = (byte)(avgA / pixels);
                    // Alpha is averaged over all pixels, but colour only over non-transparent ones
                    // unless every pixel is transparent. Four pixels, one with alpha 0 and three
                    // with alpha 255 and red 200, give alpha 765/4 = 191 and red 600/3 = 200.
                    if (skipped > 0 && skipped < pixels)
                        pixels -= skipped;

                    byte resultRed = (byte)(avgR / pixels);
                    byte resultGreen = (byte)(avgG / pixels);
                    byte resultBlue = (byte)(avgB / pixels);

                    outputScanline[op] =
                        (resultAlpha << 24) +
                        (resultRed << 16) +
                        (resultGreen << 8) +
                        resultBlue;
                }
                else if (xRes <= 0 && op > 0)
                    outputScanline[op] = outputScanline[op - 1];

                opSourcePosition += xRes;
                op++;
            }

            if (y >= r.Top)
                loader.Process(new SelneNo.Rectangle(0, y, r.Width, 1), outputScanline, new SelneNo.Point(0, y), new SelneNo.Point(r.Width, y + 1));
        }
    }

    public override void Process(SelneNo.Rectangle area, int[] newscanline, SelneNo.Point sourcePoint, SelneNo.Point destPoint)
    {
        this.resampler.Resample(area, newscanline);
        this.GetContext().TriggerCollection();
    }

    private int FindStartRow(int y)
    {
        if (resampler.GetContributions().Length <= y)
        {
            return y;
        }

        // Steps back over rows whose contribution length is 0 until it reaches a row with source
        // rows, or row 0.
        while (y > 0 && resampler.GetContributions()[y].GetLength() == 0)
            y--;

        return y;
    }

    public object GetCacheData()
    {
        return this.resampler.GetState();
    }

    public void SetCacheData(object state)
    {
        this.resampler.SetState(state);
    }
}
