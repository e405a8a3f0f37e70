using System;
using SelneNo;
using SelneNo.FileFormats.Png;

/// <summary>
/// Base class for loaders that convert ARGB32 pixels into PNG raw data rows
/// and pass them to a partial raw data loader.
/// </summary>
abstract class PixelLoaderBase2 : SelneNo.IPartialArgb32PixelLoader
{
    /// <summary>
    /// The partial raw data loader.
    /// </summary>
    protected readonly SelneNo.IPartialRawDataLoader RawDataLoader;

    /// <summary>
    /// The state holder of the raw data loader, if it provides one.
    /// </summary>
    protected readonly ICacheHolder RowSynchronizer;

    /// <summary>
    /// The buffer pool.
    /// </summary>
    protected readonly ArrayPool<byte> BufferPool;

    /// <summary>
    /// The PNG image state.
    /// </summary>
    private PngImageState header;

    /// <summary>
    /// Converts ARGB32 values into raw data.
    /// </summary>
    /// <param name="pixels">The ARGB32 values.</param>
    /// <param name="pixelsOffset">The offset in the ARGB32 values.</param>
    /// <param name="output">The output buffer.</param>
    /// <param name="outputOffset">The offset in the output buffer.</param>
    /// <param name="count">The number of pixels to convert.</param>
    public abstract void ConvertRowInto(int[] pixels, int pixelsOffset, byte[] output, int outputOffset, int count);

    /// <summary>
    /// Converts ARGB32 values into raw data.
    /// </summary>
    /// <param name="pixels">The ARGB32 values.</param>
    /// <returns>The raw data.</returns>
    protected abstract byte[] ConvertRow(int[] pixels);

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelLoaderBase2"/> class.
    /// </summary>
    /// <param name="partialRawDataLoader">The partial raw data loader.</param>
    protected PixelLoaderBase2(SelneNo.IPartialRawDataLoader partialRawDataLoader)
    {
        // The pool is created once per loader, and the single row buffer in Process is rented from
        // it.
        BufferPool = new ArrayPool<byte>(int.MaxValue, 2);
        RawDataLoader = partialRawDataLoader;
        // The row synchronizer is set only when the raw data loader implements ICacheHolder.
        // Otherwise it stays null, and Process skips saving and restoring state.
        var holder = partialRawDataLoader as ICacheHolder;
        if (holder != null)
        {
            RowSynchronizer = holder;
        }
    }

    /// <summary>
    /// Gets the channel count.
    /// </summary>
    /// <returns>The channel count.</returns>
    public virtual int ChannelCount()
    {
        // The base reports one 8-bit channel, and subclasses override these to size their rows in
        // GetStride.
        return 1;
    }

    /// <summary>
    /// Gets the bits per channel.
    /// </summary>
    /// <returns>The bits per channel.</returns>
    public virtual int BitsPerChannel()
    {
        return 8;
    }

    /// <summary>
    /// Gets the PNG image state.
    /// </summary>
    /// <returns>The PNG image state.</returns>
    public PngImageState GetHeader()
    {
        return this.header;
    }

    private void SetHeader(PngImageState value)
    {
        this.header = value;
    }

    /// <summary>
    /// Creates the specified png loader based on the color type.
    /// </summary>
    /// <param name="state">The PNG image state.</param>
    /// <param name="partialRawDataLoader">The partial raw data loader.</param>
    /// <returns>Returns a loader object based on the color type.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Invalid color type.</exception>
    public static PixelLoaderBase2 CreateFor(PngImageState state, SelneNo.IPartialRawDataLoader partialRawDataLoader)
    {
        PixelLoaderBase2 loader;
        switch (state.ColorType)
        {
            case PngColorType.Grayscale:
                {
                    loader = new IntArrayToByteConverter(partialRawDataLoader);
                    break;
                }

            case PngColorType.Truecolor:
                // Only a bit depth of 16 gets its own converter here. Every other truecolor depth
                // uses Int32ArrayConverter2. Grayscale and grayscale-with-alpha ignore BitDepth in
                // this switch.
                if (state.BitDepth == 16)
                {
                    loader = new ScanlineEncoder(partialRawDataLoader);
                    break;
                }

                loader = new Int32ArrayConverter2(partialRawDataLoader);
                break;
            case PngColorType.IndexedColor:
                loader = new IndexedPixelConverter3(partialRawDataLoader, state);
                break;
            case PngColorType.GrayscaleWithAlpha:
                loader = new ShortArrayEncoder(partialRawDataLoader);
                break;
            case PngColorType.TruecolorWithAlpha:
                if (state.BitDepth == 16)
                {
                    loader = new ObjectRecordProcessor(partialRawDataLoader);
                    break;
                }

                loader = new Int32ArrayConverter(partialRawDataLoader);
                break;
            default:
                // Any colour type not listed above is rejected, so no loader is created without a
                // header.
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312969722));
        }

        // The header is set after the switch so that every loader built here carries the state. A
        // loader built any other way has a null header, which Process checks for.
        loader.SetHeader(state);
        return loader;
    }

    /// <summary>
    /// Processes the loaded pixels.
    /// </summary>
    /// <param name="rectangle">Rectangle of the loaded pixels.</param>
    /// <param name="pixels">Loaded ARGB32 values.</param>
    /// <param name="start">Start point.</param>
    /// <param name="end">End point.</param>
    public virtual void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        PartialRawLoader rawLoader = default;
        int stride;
        PngImageState state = this.GetHeader();
        var candidate = RawDataLoader as PartialRawLoader;
        if ((rawLoader = candidate) != null)
        {
            // This is the direct path. When the rectangle covers the whole image and Interlace is
            // 1, the ARGB32 values go to the raw loader without row conversion.
            if (state != null && state.Bounds == rectangle && state.Interlace == 1)
            {
                rawLoader.SetRawData(new ReadOnlyPixelList(rectangle, pixels, state));
                return;
            }
        }

        byte[] buffer = null;
        // State is captured before the first row is passed, so a failure on any later row restores
        // the raw loader to where it was before this call.
        object savedState = RowSynchronizer?.CreateState();
        try
        {
            int length = GetStride(rectangle.Width);
            // One buffer is reused for every row, so the raw loader must finish with a row before
            // the next call overwrites it.
            buffer = BufferPool.Rent(stride = length); // Input buffer
            var row = rectangle;
            // Rows are handed over one at a time with height 1, and row.Y advances after each.
            row.Height = 1;
            for (int y = 0; y < rectangle.Height; ++y)
            {
                // This offset assumes the pixels are packed row by row with no padding, so at
                // least Width * Height values are needed.
                this.ConvertRowInto(pixels, y * rectangle.Width, buffer, 0, rectangle.Width);
                RawDataLoader.Process(row, buffer, row.Location, row.GetEndPoint());
                row.Y++;
            }
        }
        catch
        {
            RowSynchronizer?.RestoreState(savedState);
            throw;
        }
        finally
        {
            // The buffer goes back to the pool also when a row throws.
            if (buffer != null)
            {
                BufferPool.Return(buffer);
            }
        }
    }

    /// <summary>
    /// Converts the width parameter into necessary buffer length.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <returns>
    /// Buffer length based on the width.
    /// </returns>
    public virtual int GetStride(int width)
    {
        var count = width;

        // The result covers one row of this loader's channel count and bits per channel.
        return count * this.ChannelCount() * BitUtils.bkka(this.BitsPerChannel());
    }
}
