/*
 * Sits between 32-bit ARGB pixel data and a wrapped raw-data loader, converting rows to the byte
 * layout of one JPEG color mode before passing them on. CreateLoader picks the concrete converter
 * from JpegOptions, and derived classes supply the bytes per pixel and the row conversion.
 * Row-loader queries go to the wrapped loader when it implements IPartialRowLoader; otherwise they
 * return defaults. Both Process paths call the wrapped loader once per pass, with the pass count
 * taken from GetSafeParallelDegree.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;
using System;
using System.Threading.Tasks;

internal abstract class PartialPixelLoader5 : IPartialArgb32PixelLoader, IPartialRowLoader, IBoundedRawDataLoader, IPartialRawDataLoader
{
    /// <summary>
    /// The loader that receives converted bytes. It is also asked for row count, raw bounds and
    /// completion when it implements IPartialRowLoader.
    /// </summary>
    protected IPartialRawDataLoader wrappedLoader;
    protected PixelDataFormat pixelDataFormat;

    protected abstract byte GetBytesPerPixel();

    protected abstract void ConvertRow(byte[] sourceBuffer, byte[] destinationBuffer);

    protected abstract void ConvertRow(int[] sourceBuffer, int offset, int pixelsCount, byte[] destinationBuffer, int destinationOffset);

    public bool IsLoadingComplete()
    {
        // Without a row loader the answers are: not complete, one row and empty bounds, and
        // SetLoadingComplete does nothing.
        return this.GetRowLoader()?.IsLoadingComplete() ?? false;
    }

    public void SetLoadingComplete(bool value)
    {
        if (this.GetRowLoader() is null)
        {
            return;
        }

        this.GetRowLoader().SetLoadingComplete(value);
    }

    public int GetRowCount()
    {
        return this.GetRowLoader()?.GetRowCount() ?? 1;
    }

    public Rectangle GetRawBounds()
    {
        return this.GetRowLoader()?.GetRawBounds() ?? Rectangle.Empty;
    }

    private IPartialRowLoader GetRowLoader()
    {
        return this.wrappedLoader as IPartialRowLoader;
    }

    public static PartialPixelLoader5 CreateLoader(IBoundedRawDataLoader source, JpegOptions imageOptions)
    {
        // RGB with JFIF data present is treated as YCbCr, and Auto also maps to the YCbCr
        // converter; an unlisted mode throws ArgumentOutOfRangeException.
        var colorType = imageOptions.ColorType == JpegCompressionColorMode.Rgb && imageOptions.Jfif is not null
            ? JpegCompressionColorMode.YCbCr
            : imageOptions.ColorType;
        // Both profile streams are copied into memory before the switch, whatever mode is chosen;
        // only the CMYK and YCCK converters receive them.
        var rgbColorProfile = StreamFormatChecker.CopyToMemoryStream(imageOptions.RgbColorProfile?.Stream, true);
        var cmykColorProfile = StreamFormatChecker.CopyToMemoryStream(imageOptions.CmykColorProfile?.Stream, true);
        return colorType switch
        {
            JpegCompressionColorMode.Rgb => new Rgb24PartialLoader(source),
            JpegCompressionColorMode.Grayscale => new GrayscaleConverter2(source),
            JpegCompressionColorMode.YCbCr => new YCbCrToRgbConverter(source),
            JpegCompressionColorMode.Auto => new YCbCrToRgbConverter(source),
            JpegCompressionColorMode.Cmyk => new CmykRawDataLoader(source, rgbColorProfile, cmykColorProfile),
            JpegCompressionColorMode.Ycck => new YcckConverter(source, rgbColorProfile, cmykColorProfile),
            _ => throw new ArgumentOutOfRangeException(),
        };
    }

    public void Process(Rectangle area, int[] destinationBuffer, Point destinationBuffOrigin, Point destinationPoint)
    {
        int safeParallelDegree = this.GetSafeParallelDegree(area);

        // Each pass repeats the full conversion of area.
        for (int di = 0; di < safeParallelDegree; di++)
        {
            int width = area.Width;
            int lineBytesCount = width * this.GetBytesPerPixel();
            // Rows are grouped so that each chunk's byte buffer is about 1 MiB, with at least one
            // row. Width 1000 at 3 bytes per pixel gives 3000 bytes a row and 349 rows a chunk.
            int chunkSize = Math.Max(1, (1024 * 1024) / lineBytesCount);
            for (int top = area.Top, ct = area.Top + area.Height; top < ct; top += chunkSize)
            {
                int c = Math.Min(chunkSize, ct - top);

                byte[] bytes = new byte[c * lineBytesCount];
                // Rows convert in parallel into separate slices of bytes. Parallel.For returns
                // only when all rows are done, so the buffer is complete, and the captured top has
                // not yet moved on, when it is handed over.
                Parallel.For(0, c, i =>
                {
                    // The offset counts rows from area.Top at width ints per row, so
                    // destinationBuffer is read here as the ARGB input.
                    int lineOffset = (top + i - area.Top) * width;
                    this.ConvertRow(destinationBuffer, lineOffset, width, bytes, i * lineBytesCount);
                });

                Rectangle partialArea = new Rectangle(area.X, top, area.Width, c);
                // Each chunk goes to the wrapped loader as its own rectangle, with its top-left
                // and end point in place of the caller's origin and destination points.
                this.wrappedLoader.Process(partialArea, bytes, partialArea.Location, partialArea.GetEndPoint());
            }
        }
    }

    public void Process(Rectangle area, byte[] destinationBuffer, Point destinationBufferOrigin, Point destinationPoint)
    {
        int safeParallelDegree = this.GetSafeParallelDegree(area);
        // Byte data needs no conversion and is passed to the wrapped loader unchanged, once per
        // pass.
        for (int i = 0; i < safeParallelDegree; i++)
        {
            this.wrappedLoader.Process(area, destinationBuffer, destinationBufferOrigin, destinationPoint);
        }
    }

    public void Process(Rectangle area, byte[] destinationBuffer, Point destinationBufferOrigin, Point destinationPoint, LoadOptions loadOptions)
    {
        // loadOptions is not used.
        this.Process(area, destinationBuffer, destinationBufferOrigin, destinationPoint);
    }

    private int GetSafeParallelDegree(Rectangle area)
    {
        var rowLoader = this.wrappedLoader as IPartialRowLoader;
        if (rowLoader is not null)
        {
            // If area does not cover the wrapped loader's raw bounds, loading is marked complete
            // and one pass is used; otherwise the pass count is the wrapped loader's row count.
            if (!area.Contains(rowLoader.GetRawBounds()))
            {
                this.SetLoadingComplete(true);
                return 1;
            }

            return rowLoader.GetRowCount();
        }

        return 1;
    }
}
