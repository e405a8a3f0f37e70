/// <summary>
/// Converts ARGB32 pixels into rows of per-component bytes and forwards them to an inner raw-data
/// loader. CreateJpegLoader picks the concrete converter from the JPEG colour mode. Process cuts
/// the area into chunks of rows that fit a fixed byte budget, converts the rows of each chunk in
/// parallel into one shared buffer, and hands each chunk to the inner loader. Completion, loaded
/// count and bounds come from the inner loader when it also implements IPartialLoadState.
/// GetPassCount uses that state to decide how many times the data is forwarded.
/// </summary>
internal abstract class JpegPixelLoader : SelneNo.IPartialArgb32PixelLoader, SelneNo.IPartialRawDataLoader, IPartialLoadState, IRegionLoader
{
    /// <summary>
    /// Receives every converted chunk. The partial-load members only report real values when this
    /// object also implements IPartialLoadState.
    /// </summary>
    protected SelneNo.IPartialRawDataLoader InnerLoader;

    protected SelneNo.PixelDataFormat PixelFormat;

    private byte[] conversionBuffer;

    /// <summary>
    /// Bytes per output pixel. Process multiplies it by the area width to size each row.
    /// </summary>
    protected abstract byte GetComponentCount();

    protected abstract void ConvertRow(byte[] source, byte[] destination);

    /// <summary>
    /// Called from parallel row workers, each writing its own rowBytes-long slice of the shared
    /// chunk buffer.
    /// </summary>
    protected abstract void ConvertRow(int[] pixels, int pixelOffset, int pixelCount, byte[] destination, int destinationOffset);

    protected JpegPixelLoader()
    {
    }

    public bool IsComplete()
    {
        // Reports false when the inner loader keeps no partial state.
        return AsPartialLoadState()?.IsComplete() ?? false;
    }

    public void SetComplete(bool value)
    {
        if (AsPartialLoadState() != null)
        {
            AsPartialLoadState().SetComplete(value);
        }
    }

    public int GetLoadedCount()
    {
        // Falls back to one pass when there is no partial state.
        return AsPartialLoadState()?.GetLoadedCount() ?? 1;
    }

    public SelneNo.Rectangle GetBounds()
    {
        return AsPartialLoadState()?.GetBounds() ?? SelneNo.Rectangle.Empty;
    }

    /// <summary>
    /// Re-evaluated on every call, so the answer follows the current InnerLoader.
    /// </summary>
    private IPartialLoadState AsPartialLoadState()
    {
        return InnerLoader as IPartialLoadState;
    }

    public static JpegPixelLoader CreateJpegLoader(IRegionLoader loader, SelneNo.ImageOptions.JpegOptions options)
    {
        // RGB with a JFIF segment is decoded as YCbCr, and Auto is treated the same way. Every
        // other mode is used as given.
        SelneNo.FileFormats.Jpeg.JpegCompressionColorMode colorMode = options.ColorType == SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb && options.Jfif != null ? SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr : options.ColorType;
        JpegPixelLoader result;
        switch (colorMode)
        {
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb:
                result = new Rgb24PartialLoader(loader);
                break;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Grayscale:
                result = new GrayscaleJpegLoader(loader);
                break;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Auto:
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr:
                result = new YCbCrConverter(loader);
                break;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Cmyk:
                // Missing profiles are filled with defaults first. Each profile stream is then
                // copied into memory before the converter is built.
                EnsureColorProfiles(options);
                System.IO.Stream cmykRgbProfile = options.RgbColorProfile != null ? StreamUtil.CopyToMemory(options.RgbColorProfile.Stream, true) : null;
                System.IO.Stream cmykProfile = options.CmykColorProfile != null ? StreamUtil.CopyToMemory(options.CmykColorProfile.Stream, true) : null;
                result = new CmykConverter(loader, cmykRgbProfile, cmykProfile);
                break;
            case SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Ycck:
                EnsureColorProfiles(options);
                System.IO.Stream ycckRgbProfile = options.RgbColorProfile != null ? StreamUtil.CopyToMemory(options.RgbColorProfile.Stream, true) : null;
                System.IO.Stream ycckProfile = options.CmykColorProfile != null ? StreamUtil.CopyToMemory(options.CmykColorProfile.Stream, true) : null;
                result = new YcckJpegLoader(loader, ycckRgbProfile, ycckProfile);
                break;
            default:
                // Colour modes not listed above throw.
                throw new System.ArgumentOutOfRangeException();
        }

        return result;
    }

    /// <summary>
    /// Repeats the chunked conversion once for each pass that GetPassCount reports. pixels must
    /// hold area.Width times area.Height values stored row by row, starting at area.Top.
    /// </summary>
    public void Process(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        JpegPixelLoader.RowState rowState;
        JpegPixelLoader.RowBuffer rowBuffer;
        JpegPixelLoader.ProcessState state = new JpegPixelLoader.ProcessState();
        state.area = rectangle;
        state.owner = this;
        state.pixels = pixels;
        {
            int pass, rowCount, rowsPerChunk, bottom;
            int passCount = GetPassCount(state.area);
            pass = 0;
            for (; pass < passCount; pass++)
            {
                rowState = new JpegPixelLoader.RowState();
                rowState.context = state;
                rowState.width = rowState.context.area.Width;
                rowState.rowBytes = rowState.width * GetComponentCount();
                // Caps each chunk buffer at about 1,048,576 bytes, with at least one row per
                // chunk. Example: width 1000 and 3 components give 3000 bytes per row and 349 rows
                // per chunk.
                rowsPerChunk = System.Math.Max(1, 1048576 / rowState.rowBytes);
                int top = rowState.context.area.Top;
                bottom = rowState.context.area.Top + rowState.context.area.Height;
                rowState.currentRow = top;

                while (rowState.currentRow < bottom)
                {
                    rowBuffer = new JpegPixelLoader.RowBuffer();
                    rowBuffer.row = rowState;
                    // The last chunk keeps only the rows that remain. Example: 1000 rows at 349
                    // per chunk gives chunks of 349, 349 and 302 rows.
                    rowCount = System.Math.Min(rowsPerChunk, bottom - rowBuffer.row.currentRow);
                    int byteCount = rowCount * rowBuffer.row.rowBytes;
                    rowBuffer.buffer = new byte[byteCount];
                    ParallelRunner.ParallelForRange(0, rowCount, new Action1<int>(rowBuffer.WriteRow));
                    SelneNo.Rectangle chunk = new SelneNo.Rectangle(rowBuffer.row.context.area.X, rowBuffer.row.currentRow, rowBuffer.row.context.area.Width, rowCount);
                    InnerLoader.Process(chunk, rowBuffer.buffer, chunk.Location, chunk.GetEndPoint());
                    // Moving past bottom after the last, shorter chunk simply ends the loop.
                    rowState.currentRow = rowState.currentRow + rowsPerChunk;
                }
            }
        }
    }

    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
    {
        // The bytes are already converted, so they are forwarded unchanged, once per pass.
        for (int passCount = GetPassCount(rectangle), pass = 0; pass < passCount; pass++)
        {
            InnerLoader.Process(rectangle, data, start, end);
        }
    }

    public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, SelneNo.LoadOptions loadOptions)
    {
        Process(rectangle, data, start, end);
    }

    /// <summary>
    /// Writes the defaults into the caller's options object itself, so later uses of the same
    /// options see them.
    /// </summary>
    private static void EnsureColorProfiles(SelneNo.ImageOptions.JpegOptions options)
    {
        if (options.RgbColorProfile == null)
        {
            options.RgbColorProfile = EmbeddedResources3.OpenOutputProfileSource();
        }

        if (options.CmykColorProfile == null)
        {
            options.CmykColorProfile = EmbeddedResources3.OpenInputProfileSource();
        }
    }

    /// <summary>
    /// If the requested area does not contain the inner loader's bounds, loading is marked complete
    /// and a single pass is used. Otherwise the inner loader's loaded count is used. Without
    /// partial state the result is one pass.
    /// </summary>
    private int GetPassCount(SelneNo.Rectangle area)
    {
        IPartialLoadState state = InnerLoader as IPartialLoadState;
        if (state != null)
        {
            if (!area.Contains(state.GetBounds()))
            {
                SetComplete(true);
                return 1;
            }

            return state.GetLoadedCount();
        }

        return 1;
    }

    /// <summary>
    /// Per-call context shared by every row worker: the target area, the converting loader and the
    /// source pixels.
    /// </summary>
    private sealed class ProcessState
    {
        public SelneNo.Rectangle area;

        public JpegPixelLoader owner;

        public int[] pixels;

        public ProcessState()
        {
        }
    }

    private sealed class RowBuffer
    {
        public byte[] buffer;

        public JpegPixelLoader.RowState row;

        public RowBuffer()
        {
        }

        internal void WriteRow(int index)
        {
            // Pixels are indexed relative to the area's top row. Example: Top 100, currentRow 110,
            // index 2 and width 50 give (110 + 2 - 100) * 50 = 600.
            int pixelOffset = (row.currentRow + index - row.context.area.Top) * row.width;
            row.context.owner.ConvertRow(row.context.pixels, pixelOffset, row.width, buffer, index * row.rowBytes);
        }
    }

    /// <summary>
    /// Per-pass row geometry. currentRow is advanced by Process after each chunk.
    /// </summary>
    private sealed class RowState
    {
        public int width;

        public int rowBytes;

        public int currentRow;

        public JpegPixelLoader.ProcessState context;

        public RowState()
        {
        }
    }
}
