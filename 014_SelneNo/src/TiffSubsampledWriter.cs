/*
 * Holds the geometry for chroma subsampling of TIFF images and converts one-byte-per-pixel planes
 * between full size and one byte per block. The constructor validates the options and dimensions
 * and derives the row stride, subsampling factors and block grid that ExpandSubsampled,
 * DownsampleBuffer and GetBlockCount rely on; both conversions walk blocks in row-major order.
 * Static factories pick a compressor from the photometric and compression settings, or build a
 * tile writer bound to a memory tracker.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using System;

internal class TiffSubsampledWriter : StateHolder2
{
    protected readonly int subsampleHorizontal = 1;
    protected readonly int subsampleVertical = 1;
    protected readonly int sourceWidth;
    protected readonly int sourceHeight;
    protected readonly int blockCountX;
    protected readonly int blockCountY;
    protected readonly int compressionCode;
    protected readonly int rowStride;
    protected byte[] buffer;
    private readonly int bitsPerPixel;
    private readonly bool useSubsampling;

    public TiffSubsampledWriter(TiffOptions options) : this(options, (int) options.ImageWidth, (int) options.ImageLength)
    {
    }

    public TiffSubsampledWriter(TiffOptions options, int width, int height) : this(options, width, height, true)
    {
    }

    /// <summary>
    /// With useYCbCrSubsampling true, only Ycbcr or Cielab photometrics pass and the factors come
    /// from options.YCbCrSubsampling; with false, any photometric passes and the factors are 1 by
    /// 1.
    /// </summary>
    protected TiffSubsampledWriter(TiffOptions options, int width, int height, bool useYCbCrSubsampling = true)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522755554));
        }
        if ((useYCbCrSubsampling && (options.Photometric != TiffPhotometrics.Ycbcr)) && (options.Photometric != TiffPhotometrics.Cielab))
        {
            throw new TiffImageException(StringTable.GetString(1522755543));
        }
        // Example: width 10 at 24 bits per pixel is 240 bits, a 30-byte row stride.
        this.rowStride = LineSizeCalculator.BitsToBytes(width * options.BitsPerPixel);
        this.bitsPerPixel = options.BitsPerPixel;
        this.sourceWidth = width;
        this.sourceHeight = height;
        ushort[] subsampling = useYCbCrSubsampling ? options.YCbCrSubsampling : new ushort[] { 1, 1 };
        this.subsampleHorizontal = subsampling[0];
        this.subsampleVertical = subsampling[1];
        // This flag comes from the options alone, not from the useYCbCrSubsampling argument.
        this.useSubsampling = TiffPhotometricValidator.IsYcbcrWithoutJpeg(options);
        // Both dimensions must be exact multiples of their factors; width 10 with a horizontal
        // factor of 4 throws.
        if ((this.sourceWidth % this.subsampleHorizontal) != 0)
        {
            throw new TiffImageException(string.Format(StringTable.GetString(1522755187), this.sourceWidth, this.subsampleHorizontal));
        }
        if ((this.sourceHeight % this.subsampleVertical) != 0)
        {
            throw new TiffImageException(string.Format(StringTable.GetString(1522755079), this.sourceHeight, this.subsampleVertical));
        }
        this.compressionCode = (int) options.donb();
        // Ceiling division, e.g. width 8 with factor 2 gives (8 + 2 - 1) / 2 = 4 blocks; because
        // the checks above enforce divisibility, it equals the plain quotient.
        this.blockCountX = (this.sourceWidth + this.subsampleHorizontal) - 1;
        this.blockCountX /= this.subsampleHorizontal;
        this.blockCountY = (this.sourceHeight + this.subsampleVertical) - 1;
        this.blockCountY /= this.subsampleVertical;
    }

    public int GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    public bool GetUseSubsampling()
    {
        return this.useSubsampling;
    }

    public byte[] ExpandSubsampled(byte[] data)
    {
        int blockY;
        int blockX;
        int subY;
        int subX;
        byte value;
        // The output holds one byte per pixel; data is read one byte per block in row-major block
        // order and must hold at least GetBlockCount() bytes, as this method has no length check.
        byte[] result = new byte[this.sourceWidth * this.sourceHeight];
        int sourceIndex = 0;
        for (blockY = 0; blockY < this.blockCountY; blockY++)
        {
            for (blockX = 0; blockX < this.blockCountX; blockX++)
            {
                value = data[sourceIndex];
                for (subY = 0; subY < this.subsampleVertical; subY++)
                {
                    for (subX = 0; subX < this.subsampleHorizontal; subX++)
                    {
                        // Example with 2 by 2 factors and width 4: block (1, 0) fills indices 2,
                        // 3, 6 and 7.
                        int x = (this.subsampleHorizontal * blockX) + subX;
                        int y = (this.subsampleVertical * blockY) + subY;
                        int index = x + (this.sourceWidth * y);
                        result[index] = value;
                    }
                }
                sourceIndex++;
            }
        }
        return result;
    }

    public byte[] DownsampleBuffer(byte[] data)
    {
        int blockY;
        int blockX;
        int subY;
        int subX;
        short sum;
        short count;
        int length = this.sourceWidth * this.sourceHeight;
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522755242));
        }
        // Input shorter than width times height throws TiffImageException; longer input is allowed
        // and its extra bytes are ignored.
        if (data.Length < length)
        {
            throw new TiffImageException(string.Format(StringTable.GetString(1522755364), data.Length, length));
        }
        int resultIndex = 0;
        byte[] result = new byte[this.blockCountX * this.blockCountY];
        for (blockY = 0; blockY < this.blockCountY; blockY++)
        {
            for (blockX = 0; blockX < this.blockCountX; blockX++)
            {
                sum = 0;
                count = 0;
                for (subY = 0; subY < this.subsampleVertical; subY++)
                {
                    for (subX = 0; subX < this.subsampleHorizontal; subX++)
                    {
                        int x = (this.subsampleHorizontal * blockX) + subX;
                        int y = (this.subsampleVertical * blockY) + subY;
                        int index = x + (this.sourceWidth * y);
                        sum = (short) (sum + data[index]);
                        count = (short) (count + 1);
                    }
                }
                // Integer division truncates the block mean: 10, 11, 12 and 12 sum to 45 and give
                // 11. The short sum stays in range for blocks of up to 128 samples at 255 (32640).
                result[resultIndex++] = (byte) (sum / count);
            }
        }
        return result;
    }

    public int GetBlockCount()
    {
        return (this.blockCountX * this.blockCountY);
    }

    public static ICompressor CreateWriter(TiffOptions options)
    {
        return CreateWriter(options, (int) options.ImageWidth, (int) options.ImageLength);
    }

    public static ICompressor CreateWriter(TiffOptions options, int width, int height)
    {
        // YCbCr without Jpeg or Ojpeg compression gets lxo when options.donb() is positive (the
        // value the constructor keeps as compressionCode), otherwise ChromaSubsampler; every other
        // combination gets TiffBlockWriter.
        if (((options.Photometric == TiffPhotometrics.Ycbcr) && (options.Compression != TiffCompressions.Jpeg)) && (options.Compression != TiffCompressions.Ojpeg))
        {
            if (options.donb() > 0)
            {
                return new lxo(options, width, height);
            }
            return new ChromaSubsampler(options, width, height);
        }
        return new TiffBlockWriter(options);
    }

    public static IChunkedStream CreateAdvancedWriter(TiffOptions options, MemoryTracker memoryTracker)
    {
        return CreateAdvancedWriter(options, (int) options.ImageWidth, (int) options.ImageLength, memoryTracker);
    }

    /// <summary>
    /// Always returns a TiffTileWriter, whatever the photometric, with its State set to the given
    /// memory tracker.
    /// </summary>
    public static IChunkedStream CreateAdvancedWriter(TiffOptions options, int width, int height, MemoryTracker memoryTracker)
    {
        TiffTileWriter writer = new TiffTileWriter(options, width, height);
        writer.State = memoryTracker;
        return writer;
    }
}
