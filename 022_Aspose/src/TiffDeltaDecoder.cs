/*
 * Undoes horizontal differencing on 64-bit pixels made of four 16-bit samples in R, G, B, A order.
 * Each sample is added to a running sum kept mod 65536 in fields, so the sums carry from call to
 * call until BeginRow zeroes them. EmitRun writes each pixel as a long with alpha in the top 16
 * bits, then red, green and blue, after scaling the colour sums up by 65535/alpha. EmitRowBytes
 * only advances the sums. Byte order comes from the TIFF byte order given to the constructor.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

/// <summary>
/// Performs color value conversion from raw 64-bits per pixel format to processed color value.
/// </summary>
internal sealed class TiffDeltaDecoder : PackedBitReader
{
    private readonly int _bytesPerPixel;
    private readonly bool _littleEndian;
    private int _red;
    private int _green;
    private int _blue;
    private int _alpha;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffDeltaDecoder"/> class.
    /// </summary>
    /// <param name="sourceBitsPerPixel">Bits per pixel of source data.</param>
    /// <param name="destinationBitsPerPixel">Bits per pixel of processed image data.</param>
    /// <param name="width">Source image width in pixels.</param>
    /// <param name="clientBounds">Target image rectangle of points.</param>
    /// <param name="fixedEndianness">Byte order of the source data.</param>
    public TiffDeltaDecoder(int sourceBitsPerPixel, int destinationBitsPerPixel, int width, Rectangle clientBounds, TiffByteOrder fixedEndianness)
        : base(sourceBitsPerPixel, destinationBitsPerPixel, width, clientBounds)
    {
        // The step per pixel in source bytes; the reads below always take 8 bytes from each
        // position.
        this._bytesPerPixel = sourceBitsPerPixel / 8;
        this._littleEndian = fixedEndianness == TiffByteOrder.LittleEndian;
    }

    /// <summary>
    /// Accumulates the differenced samples and writes 64-bit color values.
    /// </summary>
    protected override void EmitRun(object destination, ref int destStartIndex, System.Collections.Generic.IList<byte> buffer, int sourceIndex, int dpiX, int sourceStep)
    {
        long[] iDestination = (long[])destination;

        int calcR = this._red;
        int calcG = this._green;
        int calcB = this._blue;
        int calcA = this._alpha;
        // Little-endian data has the low byte of each sample first.
        bool leftToRight = this._littleEndian;
        for (int i = 0; i < sourceStep; i++)
        {
            int rr;
            int rg;
            int rb;
            int ra;
            if (leftToRight)
            {
                rr = (buffer[sourceIndex + 1] << 8) | buffer[sourceIndex];
                rg = (buffer[sourceIndex + 3] << 8) | buffer[sourceIndex + 2];
                rb = (buffer[sourceIndex + 5] << 8) | buffer[sourceIndex + 4];
                ra = (buffer[sourceIndex + 7] << 8) | buffer[sourceIndex + 6];
            }
            else
            {
                rr = (buffer[sourceIndex] << 8) | buffer[sourceIndex + 1];
                rg = (buffer[sourceIndex + 2] << 8) | buffer[sourceIndex + 3];
                rb = (buffer[sourceIndex + 4] << 8) | buffer[sourceIndex + 5];
                ra = (buffer[sourceIndex + 6] << 8) | buffer[sourceIndex + 7];
            }

            // The mask keeps each sum in 0..65535, so overflow wraps: 65000 + 1000 gives 464.
            calcR = (calcR + rr) & 0xffff;
            calcG = (calcG + rg) & 0xffff;
            calcB = (calcB + rb) & 0xffff;
            calcA = (calcA + ra) & 0xffff;

            //Adjusting the color with the alpha channel value
            int resultR;
            int resultG;
            int resultB;
            // The colour sums are multiplied by 65535/alpha and rounded, and results above 65535
            // are clamped. For example, alpha 1000 and red 2000 give 131070, which is stored as
            // 65535. Zero alpha leaves the sums unchanged.
            if (calcA != 0)
            {
                float scalingFactor = 65535f / calcA;

                resultR = (int)((calcR * scalingFactor) + 0.5);
                resultG = (int)((calcG * scalingFactor) + 0.5);
                resultB = (int)((calcB * scalingFactor) + 0.5);

                if (resultR > 0xffff)
                {
                    resultR = 0xffff;
                }

                if (resultG > 0xffff)
                {
                    resultG = 0xffff;
                }

                if (resultB > 0xffff)
                {
                    resultB = 0xffff;
                }
            }
            else
            {
                resultR = calcR;
                resultG = calcG;
                resultB = calcB;
            }

            //Final color
            long result = (((long)calcA) << 48) | (((long)resultR) << 32) | (((long)resultG) << 16) | (long)resultB;

            // Alpha keeps its accumulated value. The destination must be a long[] with room from
            // destStartIndex onward.
            iDestination[destStartIndex++] = result;
            sourceIndex += this._bytesPerPixel;
        }

        // The sums are stored back so the next call in the same row continues from the last pixel.
        this._red = calcR;
        this._green = calcG;
        this._blue = calcB;
        this._alpha = calcA;
    }

    /// <summary>
    /// Accumulates the differenced samples of a row without writing them.
    /// </summary>
    protected override void EmitRowBytes(System.Collections.Generic.IList<byte> source, int sourceOffset, int dpiX, int sourceStep)
    {
        int calcR;
        int calcG;
        int calcB;
        int calcA;
        bool leftToRight = this._littleEndian;
        calcR = this._red;
        calcG = this._green;
        calcB = this._blue;
        calcA = this._alpha;
        for (int i = 0; i < sourceStep; i++)
        {
            // Samples are read as signed shorts here, but after the mask the result matches
            // unsigned addition. Bytes FF FF give -1, and 5 + -1 = 4, the same as (5 + 65535) &
            // 0xffff.
            short rr;
            short rg;
            short rb;
            short ra;
            if (leftToRight)
            {
                rr = (short)(source[sourceOffset + 1] << 8 | source[sourceOffset]);
                rg = (short)(source[sourceOffset + 3] << 8 | source[sourceOffset + 2]);
                rb = (short)(source[sourceOffset + 5] << 8 | source[sourceOffset + 4]);
                ra = (short)(source[sourceOffset + 7] << 8 | source[sourceOffset + 6]);
            }
            else
            {
                rr = (short)(source[sourceOffset] << 8 | source[sourceOffset + 1]);
                rg = (short)(source[sourceOffset + 2] << 8 | source[sourceOffset + 3]);
                rb = (short)(source[sourceOffset + 4] << 8 | source[sourceOffset + 5]);
                ra = (short)(source[sourceOffset + 6] << 8 | source[sourceOffset + 7]);
            }

            calcR = (calcR + rr) & 0xffff;
            calcG = (calcG + rg) & 0xffff;
            calcB = (calcB + rb) & 0xffff;
            calcA = (calcA + ra) & 0xffff;

            // Nothing is written here; only the sums advance, so a later EmitRun in the same row
            // starts from them.
            sourceOffset += this._bytesPerPixel;
        }

        this._red = calcR;
        this._green = calcG;
        this._blue = calcB;
        this._alpha = calcA;
    }

    /// <summary>
    /// Resets the accumulated values before a row.
    /// </summary>
    protected override void BeginRow()
    {
        // Zeroing makes a row's first pixel equal to its raw stored value rather than a difference
        // from the previous row.
        this._alpha = 0;
        this._red = 0;
        this._green = 0;
        this._blue = 0;
    }
}
