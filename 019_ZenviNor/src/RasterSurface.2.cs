#pragma warning disable
using ZenviNor;
using System;

/// <summary>
/// Raster image data read from a stream container.
/// </summary>
/// <seealso cref="ZenviNor.DisposableObject" />
internal class RasterSurface : DisposableObject
{
    /// <summary>
    /// The scanner
    /// </summary>
    private readonly mzb scanner;
    /// <summary>
    /// The stream container
    /// </summary>
    private readonly StreamContainer streamContainer;
    /// <summary>
    /// The color palette
    /// </summary>
    private readonly IColorPalette palette;
    /// <summary>
    /// My greyscale color palette
    /// </summary>
    private readonly wdw grayscalePalette;
    /// <summary>
    /// Initializes a new instance of the <see cref="RasterSurface" />
    /// class.
    /// </summary>
    /// <param name="scanner">The scanner.</param>
    /// <param name="streamContainer">The stream containing raster image.</param>
    /// <param name="palette">The color palette to use while image converts into other
    /// image format.</param>
    /// <exception cref="ArgumentNullException">Throws if passed the stream is <see langword="null" />.</exception>
    protected RasterSurface(mzb scanner, StreamContainer streamContainer, IColorPalette palette)
    {
        // Only the stream is required; the scanner and the palette are not checked here.
        if (streamContainer == null)
        {
            throw new ArgumentNullException("key");
        }

        this.scanner = scanner;
        this.streamContainer = streamContainer;
        this.palette = palette;

        // The grey wrapper exists only when a palette is given, so GetWrappedPalette returns null
        // without one.
        if (palette != null)
        {
            this.grayscalePalette = new wdw(palette);
        }
    }

    /// <summary>
    /// Checks if data is indexed or RGB
    /// </summary>
    /// <returns>True if the data is indexed</returns>
    public bool IsPaletteBased()
    {
        return this.scanner.cmbo();
    }

    /// <summary>
    /// Gets the color palette of the image.
    /// </summary>
    /// <returns>
    /// Returns the color palette if provided, or <see langword="null" />.
    /// </returns>
    protected IColorPalette GetColorPalette()
    {
        return this.palette;
    }

    /// <summary>
    /// Gets the grayscale color palette for the image.
    /// </summary>
    /// <remarks>
    /// It's used in case when data of image has only grayscale values or image has only last
    /// row with disordered indexes. In both these cases we shouldn't lose colors and can use
    /// only indexes (less memory) with additional grayscale palette.
    /// </remarks>
    /// <returns>
    /// Returns the grayscale color palette if provided, or <see langword="null" />.
    /// </returns>
    protected IColorPalette GetWrappedPalette()
    {
        return this.grayscalePalette;
    }

    /// <summary>
    /// Gets the scanner that gets data from the stream.
    /// </summary>
    /// <returns>
    ///   Returns the raster image scanner.
    /// </returns>
    protected mzb GetPixelFormat()
    {
        return this.scanner;
    }

    /// <summary>
    /// Gets the stream contained raster image.
    /// </summary>
    /// <returns>
    ///   Returns the stream contained raster image.
    /// </returns>
    protected StreamContainer GetStreamContainer()
    {
        return this.streamContainer;
    }

    /// <summary>
    /// Gets the object represents the part of the file to read from.
    /// </summary>
    /// <param name="scanline">The scanline.</param>
    /// <returns>
    ///   Returns the object represents the part of the file to read from.
    /// </returns>
    protected internal RasterSurface.ScanlineLayout GetScanlineLayout(Rectangle scanline)
    {
        // Rectangle: Left - inclusive; Right - exclusive
        var startBits = scanline.Left * this.GetPixelFormat().cmaz();
        // A row may begin partway through a byte. For example, 4 bits per pixel with Left = 3
        // gives 12 bits, which is byte 1 at bit offset 4.
        int byteOffset = startBits / 8;

        var r2 = new RasterSurface.ScanlineLayout
        {
            ByteOffset = byteOffset,
            BitOffset = startBits % 8
        };

        int right = scanline.Right; // exclusive
        int r = right * this.GetPixelFormat().cmaz();
        // This rounds up to the byte after the last bit used. For example, Right = 5 at 4 bits per
        // pixel gives 20 bits, so endByte is 3.
        long endByte = (r - 1) / 8 + 1;
        int rowStride = this.GetPixelFormat().cmbm();
        // BytesPerRow is taken before the full-width adjustment, so it counts only the bytes
        // holding the requested pixels.
        r2.BytesPerRow = (int)(endByte - r2.ByteOffset);

        // A span that reaches the image's right edge reads up to the full stride, which takes in
        // any row padding, and it counts as byte aligned.
        if (right == this.GetPixelFormat().cmav())
        {
            endByte = rowStride;
            r2.IsByteAligned = true;
        }
        else
        {
            r2.IsByteAligned = r % 8 == 0;
        }

        r2.ByteCount = (int)(endByte - r2.ByteOffset);
        // The row offset is added after the byte count is worked out, so ByteCount stays relative
        // to the row.
        r2.ByteOffset += this.GetPixelFormat().cmat();
        if (this.GetPixelFormat().cmax() >= 0)
        {
            // A non-negative value here means the rows are stored bottom-up. Row Top is counted
            // back from the last stored row, and the step between rows is negative.
            r2.ByteOffset += (this.GetPixelFormat().cmax() - 1 - scanline.Top) * rowStride;

            r2.RowStep = -rowStride;
        }
        else
        {
            r2.ByteOffset += scanline.Top * rowStride;
            r2.RowStep = rowStride;
        }

        return r2;
    }

    /// <summary>
    /// Contains the data about part of the file to read
    /// </summary>
    protected internal struct ScanlineLayout
    {
        /// <summary>
        /// The start offset (from edge or bottom depends from image left/right orientation).
        /// </summary>
        public long ByteOffset;
        /// <summary>
        /// The offset gap between read data blocks
        /// </summary>
        public long RowStep;
        /// <summary>
        /// The data block size
        /// </summary>
        public int ByteCount;
        /// <summary>
        /// The left bit gap for the first byte in block
        /// </summary>
        public int BitOffset;
        /// <summary>
        /// Flag shows that the last byte in row is full value
        /// </summary>
        public bool IsByteAligned;
        /// <summary>
        /// Blocks count.
        /// </summary>
        public int BytesPerRow;
    }
}
