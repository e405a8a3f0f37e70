/*
 * Feeds ARGB pixel rows to a raw PNG data loader after converting them to bytes. CreateForHeader
 * picks the subclass from the header's colour type and bit depth, then attaches the header.
 * Process either hands the whole raster to a PngPixelWriter in one call or converts row by row
 * into one pooled buffer. When a row fails, Process restores the loader's saved state, rethrows,
 * and always returns the buffer to the pool.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Png;

internal abstract class PngRowLoader : IPartialArgb32PixelLoader
{
    protected readonly IPartialRawDataLoader rawLoader;

    protected readonly IStateful extendedLoader;

    private PngImageData header;

    protected readonly BufferPool3<byte> bufferPool = new BufferPool3<byte>(int.MaxValue, 2);

    public abstract void ConvertRow(int[] source, int sourceIndex, byte[] destination, int destinationIndex, int count);

    protected abstract byte[] ConvertRow(int[] source);

    protected PngRowLoader(IPartialRawDataLoader rawLoader)
    {
        this.rawLoader = rawLoader;
        this.extendedLoader = rawLoader as IStateful;
    }

    public virtual int GetChannelCount()
    {
        return 1;
    }

    public virtual int GetBitsPerChannel()
    {
        return 8;
    }

    public PngImageData GetHeader()
    {
        return this.header;
    }

    private void SetHeader(PngImageData header)
    {
        this.header = header;
    }

    /// <summary>
    /// Truecolor, with or without alpha, is the only colour type that branches on bit depth: 16
    /// gets its own loader and every other depth shares one. An unknown colour type throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static PngRowLoader CreateForHeader(PngImageData header, IPartialRawDataLoader rawLoader)
    {
        PngRowLoader loader;
        switch (header.GetColorType())
        {
            case PngColorType.Grayscale:
                loader = new ArgbBufferConverter(rawLoader);
                break;
            case PngColorType.Truecolor:
                if (header.GetBitDepth() == 16)
                {
                    loader = new PartialRawDataProcessor(rawLoader);
                }
                else
                {
                    loader = new Rgb24PaletteLoader(rawLoader);
                }
                break;
            case PngColorType.IndexedColor:
                loader = new PaletteRawDataLoader(rawLoader, header.GetPalette());
                break;
            case PngColorType.GrayscaleWithAlpha:
                loader = new Sample16Loader(rawLoader);
                break;
            case PngColorType.TruecolorWithAlpha:
                if (header.GetBitDepth() == 16)
                {
                    loader = new PartialRawDataConverter(rawLoader);
                }
                else
                {
                    loader = new Int32PartialRawDataLoader(rawLoader);
                }
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522717604));
        }
        // The header is attached only after construction, so subclass constructors cannot see it
        // through GetHeader.
        loader.SetHeader(header);
        return loader;
    }

    public virtual void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        PngImageData imageData = GetHeader();
        PngPixelWriter writer = this.rawLoader as PngPixelWriter;
        // The single-call path needs a PngPixelWriter, a header whose bounds equal the requested
        // rectangle, and a GetProgressive value of 1. Any other case goes through the row loop.
        if (writer != null && imageData != null && imageData.GetBounds() == rectangle && imageData.GetProgressive() == 1)
        {
            writer.dbwj(new RasterByteView(rectangle, pixels, imageData));
            return;
        }
        // The object captured here is what the catch block passes back if any row throws; it stays
        // null when the raw loader is not IStateful.
        object state = this.extendedLoader != null ? this.extendedLoader.eF2S0xZXFKgpu() : null;
        byte[] buffer = null;
        try
        {
            // One buffer sized for one row is reused for every row, so a subclass must fill it
            // fully on each call.
            buffer = this.bufferPool.Rent(GetRowByteCount(rectangle.Width));
            Rectangle row = rectangle;
            row.Height = 1;
            for (int i = 0; i < rectangle.Height; i++)
            {
                // Row i starts at i × Width in pixels; for example, width 10 and row 3 read from
                // index 30.
                ConvertRow(pixels, i * rectangle.Width, buffer, 0, rectangle.Width);
                this.rawLoader.Process(row, buffer, row.Location, row.GetEndPoint());
                // The one-row rectangle moves down by one, so its location and end point follow
                // the current row.
                row.Y++;
            }
        }
        catch
        {
            if (this.extendedLoader != null)
            {
                this.extendedLoader.sWngON8WqoD5jYJ2Ka3jSRn(state);
            }
            throw;
        }
        finally
        {
            // The buffer goes back to the pool also when a row throws.
            if (buffer != null)
            {
                this.bufferPool.Return(buffer);
            }
        }
    }

    /// <summary>
    /// The byte count is width × channel count × BitsToBytes(bits per channel); subclasses change
    /// it by overriding the two getters.
    /// </summary>
    public virtual int GetRowByteCount(int width)
    {
        return width * GetChannelCount() * LineSizeCalculator.BitsToBytes(GetBitsPerChannel());
    }
}
