/*
 * Gathers pieces of an image decoding and drawing pipeline. SampleCodec reads pixels as packed bit
 * fields and scales each sample. It adds each sample to that sample's running byte total and can
 * write the total back in place. Its bit reader and totals persist between calls until Reset
 * clears them, so calls for one sequence must come in order. TiffImageValidator caches tags from
 * an ImageSource and checks photometric, subsampling and compression combinations, either throwing
 * DecodeException or, in silent mode, returning false. BlockWriter and AlphaSpanFiller move pixel
 * values into buffers, streams or target rows, while the remaining classes hold state, forward
 * calls, or read and write binary directory records.
 */
using System;
using System.Threading.Tasks;

/// <summary>
/// Reads pixels as packed fields of bitsPerSample widths, most significant bit first, and scales
/// each field. Each result is added to the previous value of the same sample and, when asked, the
/// byte sum is stored back over the field's bits. The bit buffer, its fill count and the saved bit
/// position persist across calls, so a later call continues mid-byte where the last one stopped.
/// </summary>
internal sealed class SampleCodec: OffsetBase
{
    /// <summary>
    /// Width in bits of each sample of a pixel, in order; its length is the samples-per-pixel count
    /// and matches the length of scales.
    /// </summary>
    private readonly ushort[] bitsPerSample;

    /// <summary>
    /// Per-sample factor applied to each raw field before it is accumulated; the constructor
    /// rejects an array whose length differs from bitsPerSample.
    /// </summary>
    private readonly double[] scales;

    /// <summary>
    /// Running byte total per sample; each decoded value is added to it with byte wraparound, and
    /// Reset zeroes it.
    /// </summary>
    private readonly byte[] previousValues;

    /// <summary>
    /// Number of valid, not yet consumed bits held at the low end of bitBuffer.
    /// </summary>
    private int bitCount;

    /// <summary>
    /// Bits read but not yet turned into samples; new bits enter at the right, and the oldest valid
    /// bit sits bitCount positions up from bit 0.
    /// </summary>
    private int bitBuffer;

    /// <summary>
    /// Bit position inside the current byte where the last ProcessSamples call stopped, 0 to 7;
    /// InvertPixels resumes from it.
    /// </summary>
    private int bitOffset;

    /// <summary>
    /// The base receives the summed sample widths as bits per pixel, e.g. widths 8, 8, 8 give 24.
    /// Both arrays are kept by reference, and previousValues starts at zero for every sample.
    /// </summary>
    public SampleCodec(ushort[] bitsPerSample, double[] scales, int width, int height, BlockRegion region): base(SampleCodec.SumBits(bitsPerSample), width, height, region)
    {
        // A mismatch would leave some sample without a scale factor, so it is refused before the
        // fields are assigned.
        if (bitsPerSample.Length != scales.Length)
        {
            throw new System.ArgumentException(StringTable.GetString(2013436875));
        }
        this.bitsPerSample = bitsPerSample;
        this.scales = scales;
        this.previousValues = new byte[bitsPerSample.Length];
    }

    /// <summary>
    /// Decodes count pixels one at a time with write enabled, so each sample sum replaces its
    /// source bits in data. The offset advances through the calls, each call starts from the bit
    /// position that the previous call saved in bitOffset, and pixelIndex moves past the handled
    /// pixels.
    /// </summary>
    protected override void InvertPixels(ref int pixelIndex, byte[] data, int offset, int startBit, int count)
    {
        for (int i = 0; i < count; i++)
        {
            this.ProcessSamples(data, ref offset, this.bitOffset, 1, true);
        }

        pixelIndex = pixelIndex + count;
    }

    /// <summary>
    /// Clears the running totals and the bit reader, so accumulation restarts from zero and
    /// InvertPixels then begins at bit 0 of its byte.
    /// </summary>
    protected override void Reset()
    {
        System.Array.Clear((System.Array)this.previousValues, 0, this.previousValues.Length);
        this.bitCount = 0;
        this.bitBuffer = 0;
        this.bitOffset = 0;
    }

    /// <summary>
    /// Runs the same traversal with write disabled, so bits are consumed and running totals updated
    /// while data stays unchanged. The offset advanced inside ProcessSamples is this method's own
    /// copy and is not returned to the caller.
    /// </summary>
    protected override void Encode(byte[] data, int offset, int bitPosition, int count)
    {
        this.ProcessSamples(data, ref offset, bitPosition, count, false);
    }

    /// <summary>
    /// Total bits per pixel; an empty array gives 0.
    /// </summary>
    private static int SumBits(ushort[] bitsPerSample)
    {
        int sum = 0;
        for (int i = 0; i < bitsPerSample.Length; i++)
        {
            sum += (int)bitsPerSample[i];
        }

        return (int)sum;
    }

    /// <summary>
    /// Reads count pixels starting at bit bitPosition of data[offset]. It fills bitBuffer one byte
    /// portion at a time until the buffer holds enough bits for the current sample, then emits as
    /// many samples as the buffered bits cover. offset advances by reference as whole bytes are
    /// used, and the final bit position is saved in bitOffset for the next call.
    /// </summary>
    private void ProcessSamples(byte[] data, ref int offset, int bitPosition, int count, bool write)
    {
        int sampleIndex, sampleBits, writeBit, takenBits, remainingBits;
        // Keeps only the bits of the current byte at and after bitPosition, since earlier bits
        // were already taken; e.g. bitPosition 3 gives 0x1F.
        int mask = (1 << 8 - bitPosition) - 1;
        // Total bits still to read, multiplied in long so the product is not formed in 32 bits;
        // e.g. 4 pixels of 24 bits give 96.
        remainingBits = (int)((long)count * (long)this.GetBitsPerPixel());
        while (remainingBits > 0)
        {
            // Each pass of the outer loop walks the samples of one pixel in order.
            sampleIndex = 0;
            while (sampleIndex < this.bitsPerSample.Length)
            {
                sampleBits = (int)this.bitsPerSample[sampleIndex];
                // The write position is where the sample's first bit lies, counting back over the
                // bits already buffered, so a decoded sample is written back where its bits
                // started.
                long firstBit = (long)offset * 8 + bitPosition - this.bitCount;
                // Byte and bit where this sample's bits begin; e.g. offset 2, bitPosition 3 and 5
                // buffered bits give firstBit 14, which is byte 1, bit 6.
                int writeOffset = (int)(firstBit / 8);
                writeBit = (int)(firstBit % 8);
                // Pulls in the rest of the current byte, or fewer bits if fewer remain, until the
                // buffer holds a full sample; a sample wider than 8 bits takes several passes.
                while (this.bitCount < sampleBits)
                {
                    this.bitBuffer <<= (int)(8 - bitPosition);
                    this.bitBuffer |= data[offset] & mask;
                    takenBits = System.Math.Min(8 - bitPosition, remainingBits);
                    // When fewer bits are wanted than the byte has left, the unwanted low bits are
                    // shifted back out; e.g. bitPosition 0 with 4 bits remaining shifts right by 4
                    // and keeps the top nibble.
                    if (bitPosition + takenBits < 8)
                    {
                        this.bitBuffer >>= (int)(8 - bitPosition - takenBits);
                    }

                    this.bitCount += takenBits;
                    remainingBits -= takenBits;
                    bitPosition += takenBits;
                    // At the end of a byte, reading moves to the next byte with all 8 bits
                    // available; otherwise the mask narrows to the bits after the new position.
                    if (bitPosition == 8)
                    {
                        bitPosition = 0;
                        mask = 255;
                        offset = offset + 1;
                    }
                    else
                    {
                        mask = (1 << 8 - bitPosition) - 1;
                    }
                }

                // Several narrow samples can come from one byte, so samples are emitted while the
                // buffer still holds enough bits, up to the last sample of the pixel.
                while (this.bitCount >= sampleBits)
                {
                    // Takes the oldest sampleBits bits, which sit just above the remaining
                    // buffered bits; e.g. bitCount 8 and sampleBits 4 give bitBuffer >> 4 masked
                    // to 0x0F.
                    int value = this.bitBuffer >> this.bitCount - sampleBits & (1 << sampleBits) - 1;
                    // Adding 0.5 before truncation rounds halves upward for non-negative products;
                    // e.g. scale 0.5 on 5 gives 2.5 + 0.5, which truncates to 3.
                    value = (int)(this.scales[sampleIndex] * (double)value + 0.5);
                    // The sum wraps to a byte; e.g. a previous value of 250 plus a value of 10
                    // stores 4.
                    byte sum = (byte)(value + (int)this.previousValues[sampleIndex]);
                    this.previousValues[sampleIndex] = sum;
                    if (write)
                    {
                        // Only the low sampleBits bits of the sum are written, so samples narrower
                        // than 8 bits keep just their low bits.
                        SampleCodec.WriteBits(data, writeOffset, writeBit, sampleBits, (int)sum);
                    }

                    sampleIndex++;
                    this.bitCount -= sampleBits;
                    // The write position follows the bits just consumed, so the next sample lands
                    // right after this one.
                    writeBit += sampleBits;
                    if (writeBit > 7)
                    {
                        writeOffset += writeBit / 8;
                        writeBit %= 8;
                    }

                    // Stops at the end of a pixel so the outer loop restarts the sample index at
                    // 0; leftover buffered bits carry into the next pixel.
                    if (sampleIndex == this.bitsPerSample.Length)
                    {
                        break;
                    }

                    sampleBits = (int)this.bitsPerSample[sampleIndex];
                }
            }
        }

        // Saved so InvertPixels, which passes bitOffset back in, resumes inside the same byte.
        this.bitOffset = bitPosition;
    }

    /// <summary>
    /// Stores the low length bits of value, most significant bit first, starting at bit bitPosition
    /// of data[offset] counted from the high end, and leaves the other bits of each touched byte
    /// unchanged. Example: length 4, bitPosition 6 and value 0b1011 write 0b10 into the low two
    /// bits of the first byte and 0b11 into the top two bits of the next.
    /// </summary>
    private static void WriteBits(byte[] data, int offset, int bitPosition, int length, int value)
    {
        int remaining = length;
        while (remaining > 0)
        {
            int chunk = System.Math.Min(remaining, 8 - bitPosition);
            // Mask of the chunk's bit positions inside this byte; e.g. chunk 2 at bitPosition 6
            // gives 0x03.
            int mask = (1 << chunk) - 1 << 8 - bitPosition - chunk;
            // Takes the highest bits of value not yet written.
            byte bits = (byte)(value >> remaining - chunk & (1 << chunk) - 1);
            bits <<= 8 - bitPosition - chunk;
            // Clears the target bits first so the OR cannot combine old and new bits.
            data[offset] &= (byte)(mask ^ 255);
            data[offset] |= (byte)(bits & mask);
            remaining -= chunk;
            // Every later byte is written from its first bit.
            bitPosition = 0;
            offset++;
        }
    }
}

internal partial class TiffImageValidator: IValidatable
{
    /// <summary>
    /// Bit widths per sample as read from the image; Validate takes its length as the
    /// samples-per-pixel count throughout.
    /// </summary>
    protected ushort[] bitsPerSample;

    protected Photometric photometric;

    protected ExtraSampleInfo extraSamples;

    protected TiffCompression compression;

    /// <summary>
    /// Cached alpha flag of the image, consulted only by the JPEG rule together with extraSamples.
    /// </summary>
    protected bool hasAlpha;

    /// <summary>
    /// Palette entries; null when the image has none, which fails palette validation.
    /// </summary>
    protected ushort[] colorMap;

    /// <summary>
    /// Caches the tags that Validate checks most often; width, height, subsampling, strip and tile
    /// sizes are read from the image during Validate instead. A null image throws before anything
    /// is read.
    /// </summary>
    public TiffImageValidator(ImageSource image)
    {
        if (image == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(2013420175));
        }
        this.bitsPerSample = image.GetBitsPerSample();
        this.photometric = image.GetPhotometric();
        this.extraSamples = image.GetExtraSamples();
        this.compression = image.GetCompression();
        this.colorMap = image.GetColorMap();
        this.hasAlpha = image.HasAlpha();
        this.image = image;
    }

    /// <summary>
    /// Checks the strip or tile layout first, then photometric-specific rules, then compression
    /// rules, the last only if nothing has failed so far. With silent false the first failing rule
    /// throws; with silent true the method returns false instead. Nested checks within a branch
    /// stop at the first failure.
    /// </summary>
    public virtual bool Validate(bool silent)
    {
        // A layout failure in silent mode is recorded but the photometric checks still run; only
        // the compression checks are then skipped.
        bool valid = TiffImageValidator.CheckLayout(this.image, silent);
        ushort[] subsampling;
        int samplesPerPixel = this.bitsPerSample.Length;
        ushort vertical, horizontal;
        TiffCompression compressionKind;
        uint rowsPerStrip;
        ushort[] map;
        ushort tileWidth, tileLength;
        Photometric current = this.photometric;
        switch (current)
        {
            // Palette images need exactly one sample and a color map of 3 × 2^bits entries,
            // holding the red, green and blue tables of TIFF; e.g. 8 bits need 768 entries.
            case Photometric.Palette:
                if (samplesPerPixel != 1)
                {
                    if (silent)
                    {
                        valid = false;
                    }
                    else
                    {
                        throw new DecodeException(StringTable.GetString(2013419890), ErrorCode.PhotometricSppMismatch);
                    }
                }
                else
                {
                    map = this.colorMap;
                    if (map == null)
                    {
                        if (silent)
                        {
                            valid = false;
                        }
                        else
                        {
                            throw new DecodeException(StringTable.GetString(2013419834), ErrorCode.NoColorMap);
                        }
                    }
                    else
                    {
                        // Computed in double and truncated; e.g. 4 bits give 3 × 16 = 48.
                        int expectedLength = (int)(3d * System.Math.Pow(2d, (double)this.bitsPerSample[0]));
                        if (map.Length != expectedLength)
                        {
                            if (silent)
                            {
                                valid = false;
                            }
                            else
                            {
                                throw new DecodeException(StringTable.GetString(2013419954), ErrorCode.ColorMapLengthInvalid);
                            }
                        }
                    }
                }

                break;

            case Photometric.MinIsWhite:
            case Photometric.MinIsBlack:
            {
                // Two samples are allowed only when half the bits per pixel, by integer division,
                // is 16, e.g. 32 bits per pixel; any other count apart from one is refused.
                bool dpi = samplesPerPixel == 2 && this.image.GetBitsPerPixel() / 2 == 16;
                if (samplesPerPixel != 1 && !dpi)
                {
                    if (silent)
                    {
                        valid = false;
                    }
                    else
                    {
                        throw new DecodeException(StringTable.GetString(2013417540), ErrorCode.PhotometricSppMismatch);
                    }
                }

                break;
            }

            // Three or more samples pass, so extra samples beyond red, green and blue are accepted
            // here.
            case Photometric.Rgb:
                if (samplesPerPixel < 3)
                {
                    if (silent)
                    {
                        valid = false;
                    }
                    else
                    {
                        throw new DecodeException(StringTable.GetString(2013419596), ErrorCode.PhotometricSppMismatch);
                    }
                }

                break;

            // YCbCr needs at least three samples. For compressions other than Jpeg and Ojpeg, the
            // subsampling factors, the image size, the resolution unit, the strip height and the
            // tile size are then checked in that order.
            case Photometric.Ycbcr:
                if (samplesPerPixel < 3)
                {
                    if (silent)
                    {
                        valid = false;
                    }
                    else
                    {
                        throw new DecodeException(StringTable.GetString(2013419757), ErrorCode.PhotometricSppMismatch);
                    }
                }
                else if (this.compression != TiffCompression.Jpeg && this.compression != TiffCompression.Ojpeg)
                {
                    subsampling = this.image.GetYCbCrSubsampling();
                    // Accepts exactly two factors, each 1, 2 or 4, with the vertical one not
                    // larger than the horizontal; e.g. [2, 1] and [2, 2] pass, [1, 2] fails. The
                    // length test comes first, so a short array is never indexed.
                    if (subsampling.Length != 2 || (subsampling[0] != 1 && subsampling[0] != 2 && subsampling[0] != 4 || (subsampling[1] != 1 && subsampling[1] != 2 && subsampling[1] != 4 || subsampling[1] > subsampling[0])))
                    {
                        if (silent)
                        {
                            valid = false;
                        }
                        else
                        {
                            // Absent factors are formatted as empty strings, so an empty or
                            // one-element array does not throw while the message is built.
                            throw new DecodeException(string.Format(StringTable.GetString(2013419656), subsampling.Length > 0 ? (object)subsampling[0] : string.Empty, subsampling.Length > 1 ? (object)subsampling[1] : string.Empty));
                        }
                    }
                    else
                    {
                        horizontal = subsampling[0];
                        vertical = subsampling[1];
                        // Width and height must be whole multiples of their factors; e.g. a width
                        // of 101 with a factor of 2 fails.
                        if (this.image.GetWidth() % (uint)horizontal != 0u)
                        {
                            if (silent)
                            {
                                valid = false;
                            }
                            else
                            {
                                throw new DecodeException(string.Format(StringTable.GetString(2013406981), this.image.GetWidth(), horizontal));
                            }
                        }
                        else if (this.image.GetHeight() % (uint)vertical != 0u)
                        {
                            if (silent)
                            {
                                valid = false;
                            }
                            else
                            {
                                throw new DecodeException(string.Format(StringTable.GetString(2013407150), this.image.GetHeight(), vertical));
                            }
                        }
                        else if (this.image.GetResolutionUnit() == ResolutionUnit2.Centimeter)
                        {
                            if (silent)
                            {
                                valid = false;
                            }
                            else
                            {
                                throw new DecodeException(StringTable.GetString(2013406792));
                            }
                        }
                        else
                        {
                            rowsPerStrip = this.image.GetRowsPerStrip();
                            // uint.MaxValue is the TIFF default for RowsPerStrip and is exempt;
                            // any other strip height must be a multiple of the vertical factor.
                            if (rowsPerStrip != uint.MaxValue && rowsPerStrip % (uint)vertical != 0u)
                            {
                                if (silent)
                                {
                                    valid = false;
                                }
                                else
                                {
                                    throw new DecodeException(string.Format(StringTable.GetString(2013406964), rowsPerStrip, vertical));
                                }
                            }
                            else
                            {
                                compressionKind = this.compression;
                                // Only None, Lzw and Deflate pass for subsampled YCbCr; every
                                // other value, AdobeDeflate and Packbits included, reaches the
                                // default case and fails.
                                switch (compressionKind)
                                {
                                    case TiffCompression.None:
                                    case TiffCompression.Lzw:
                                    case TiffCompression.Deflate:
                                        // Tile sizes are taken from the first element of each
                                        // tag's ushort array and must be multiples of the matching
                                        // factors.
                                        if (this.image.IsTiled())
                                        {
                                            tileWidth = (ushort)(this.image.GetTag(TagId2.TileWidth).GetValue() as ushort[])[0];
                                            if (tileWidth % (uint)horizontal != 0)
                                            {
                                                if (silent)
                                                {
                                                    valid = false;
                                                }
                                                else
                                                {
                                                    throw new DecodeException(string.Format(StringTable.GetString(2013406541), tileWidth, horizontal));
                                                }
                                            }
                                            else
                                            {
                                                tileLength = (ushort)(this.image.GetTag(TagId2.TileLength).GetValue() as ushort[])[0];
                                                if (tileLength % vertical != 0)
                                                {
                                                    if (silent)
                                                    {
                                                        valid = false;
                                                    }
                                                    else
                                                    {
                                                        throw new DecodeException(string.Format(StringTable.GetString(2013406684), tileLength, vertical));
                                                    }
                                                }
                                            }
                                        }

                                        break;

                                    default:
                                        if (silent)
                                        {
                                            valid = false;
                                        }
                                        else
                                        {
                                            throw new DecodeException(string.Format(StringTable.GetString(2013406856), compressionKind));
                                        }

                                        break;
                                }
                            }
                        }
                    }
                }

                break;

            // In silent mode Separated images are reported invalid; with silent false this branch
            // neither throws nor clears valid.
            case Photometric.Separated:
                if (silent)
                {
                    valid = false;
                }

                break;

            // Any other photometric value is unsupported.
            default:
                if (silent)
                {
                    valid = false;
                }
                else
                {
                    throw new DecodeException(string.Format(StringTable.GetString(2013406316), this.photometric));
                }

                break;
        }

        if (valid)
        {
            // These compressions are accepted with no further rule.
            switch (this.compression)
            {
                case TiffCompression.None:
                    break;
                case TiffCompression.Lzw:
                    break;
                case TiffCompression.AdobeDeflate:
                    break;
                case TiffCompression.Packbits:
                    break;
                case TiffCompression.Deflate:
                    break;
                // CCITT schemes require one sample, MinIsBlack or MinIsWhite, and 1 bit per
                // sample, checked in that order.
                case TiffCompression.CcittRle:
                case TiffCompression.CcittFax3:
                case TiffCompression.CcittFax4:
                case TiffCompression.CcittRleW:
                    if (samplesPerPixel != 1)
                    {
                        if (silent)
                        {
                            valid = false;
                        }
                        else
                        {
                            throw new DecodeException(string.Format(StringTable.GetString(2013406253), this.compression), ErrorCode.CompressionSppMismatch);
                        }
                    }
                    else if (this.photometric != Photometric.MinIsBlack && this.photometric != Photometric.MinIsWhite)
                    {
                        if (silent)
                        {
                            valid = false;
                        }
                        else
                        {
                            throw new DecodeException(string.Format(StringTable.GetString(2013406436), this.compression), ErrorCode.PhotometricCompressionMismatch);
                        }
                    }
                    else if (this.bitsPerSample[0] != 1)
                    {
                        if (silent)
                        {
                            valid = false;
                        }
                        else
                        {
                            throw new DecodeException(string.Format(StringTable.GetString(2013406355), this.compression), ErrorCode.CompressionSppMismatch);
                        }
                    }

                    break;

                // Jpeg and Ojpeg accept MinIsBlack, Rgb or Ycbcr, and allow alpha only when its
                // extra sample kind is not Unspecified.
                case TiffCompression.Ojpeg:
                case TiffCompression.Jpeg:
                    if (this.photometric != Photometric.MinIsBlack && this.photometric != Photometric.Rgb && this.photometric != Photometric.Ycbcr)
                    {
                        if (silent)
                        {
                            valid = false;
                        }
                        else
                        {
                            throw new DecodeException(string.Format(StringTable.GetString(2013406060), this.compression), ErrorCode.PhotometricCompressionMismatch);
                        }
                    }
                    else if (this.hasAlpha && this.extraSamples == ExtraSampleInfo.Unspecified)
                    {
                        if (silent)
                        {
                            valid = false;
                        }
                        else
                        {
                            throw new DecodeException(string.Format(StringTable.GetString(2013405979), this.compression), ErrorCode.NotSupportedAlphaStorage);
                        }
                    }

                    break;

                default:
                    if (silent)
                    {
                        valid = false;
                    }
                    else
                    {
                        throw new DecodeException(string.Format(StringTable.GetString(2013406170), this.compression));
                    }

                    break;
            }
        }

        return valid;
    }

    /// <summary>
    /// Appends each value, formatted with the table format and followed by a comma, to the starting
    /// text, then turns the trailing comma into ']'; e.g. two values end as "a,b]".
    /// </summary>
    public static string FormatArray(ushort[] values)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.GetString(2013332755));
        foreach (ushort value in values)
        {
            builder.Append(value.ToString(StringTable.GetString(2013328413)));
            builder.Append(',');
        }

        builder[builder.Length - 1] = ']';
        return builder.ToString();
    }

    /// <summary>
    /// Primary directories always pass. Any other directory must hold the whole image in one tile
    /// when tiled, or in one strip, and either condition is enough. For example, an untiled image
    /// with height 100 and 64 rows per strip fails, and unless silent is set a failure throws
    /// NotSupportedException.
    /// </summary>
    private static bool CheckLayout(ImageSource image, bool silent)
    {
        if (image.GetDirectoryKind() == DirectoryEntryKind.Primary)
        {
            return true;
        }

        uint height = image.GetHeight();
        bool fits = (image.IsTiled() && height <= image.GetTileLength()) || !(height > image.GetRowsPerStrip());
        if (!fits && !silent)
        {
            throw new System.NotSupportedException(StringTable.GetString(2013406096));
        }

        return fits;
    }
}

/// <summary>
/// Declares only abstract members plus a protected constructor, so concrete decoders supply all
/// behavior.
/// </summary>
internal abstract class ImageDecoderBase: ImageSourceBase, FormatDetectorBase, IResultProvider
{
    public abstract ImageFormat2 GetResult();

    public abstract bool TryRead(DataSource source, ConfigBase config);

    public abstract IDecoder CreateReader();

    public abstract FormatDetectorBase Transform(DataSource source, ConfigBase config);

    protected ImageDecoderBase()
    {
    }
}

/// <summary>
/// Adds an alpha byte to RgbColor. In this class GetRed and SetRed hide the base members and read
/// or write alpha, so the red channel is reached only through base.GetRed and base.SetRed.
/// </summary>
internal sealed class ArgbColor: RgbColor
{
    private byte alpha;

    /// <summary>
    /// Unlike the byte constructor, a zero alpha here leaves the color channels as given.
    /// </summary>
    public ArgbColor(Aspose.Drawing.Color color): base(color)
    {
        this.alpha = color.A;
    }

    /// <summary>
    /// When alpha is 0 the color channels are zeroed, so fully transparent colors built this way
    /// compare equal; e.g. (0, 200, 100, 50) is stored as 0, 0, 0, 0. base.SetRed is needed because
    /// this.SetRed would overwrite alpha.
    /// </summary>
    public ArgbColor(byte alpha, byte red, byte green, byte blue): base(red, green, blue)
    {
        this.alpha = alpha;
        if (alpha == 0)
        {
            base.SetRed((byte)0);
            this.SetGreen((byte)0);
            this.SetBlue((byte)0);
        }
    }

    public byte GetRed()
    {
        return this.alpha;
    }

    public void SetRed(byte alpha)
    {
        this.alpha = alpha;
    }

    /// <summary>
    /// Passes alpha first, then the base red, green and blue, in the order FromArgb expects.
    /// </summary>
    public override Aspose.Drawing.Color ToColor()
    {
        return Aspose.Drawing.Color.FromArgb((int)this.GetRed(), (int)base.GetRed(), (int)this.GetGreen(), (int)this.GetBlue());
    }

    /// <summary>
    /// Requires the base channels to match as well as alpha.
    /// </summary>
    protected bool IsEqualTo(ArgbColor other)
    {
        return base.EqualsColor(other) && this.alpha == other.alpha;
    }

    /// <summary>
    /// Only objects of exactly the same runtime type compare equal, so a plain RgbColor with the
    /// same channels does not.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((ArgbColor)obj);
    }
}

/// <summary>
/// Writes blocks of 64-bit values into an image of the given size, mirroring both the column and
/// the row index, so each block lands rotated by 180 degrees. Rows are processed in parallel and go
/// to the in-memory buffer when one exists, otherwise to the stream.
/// </summary>
internal sealed class BlockWriter: BlockWriterBase
{
    public BlockWriter(int width, int height): base(new Bitmap3(width, height))
    {
    }

    /// <summary>
    /// Always throws NotSupportedException, so only 64-bit values can be written.
    /// </summary>
    public override void WriteInts(BlockRegion region, int[] values, ColorBuffer sourceBuffer, ColorBuffer targetBuffer)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Gathers the block geometry and target into one RowWriter, so every parallel row task reads
    /// the same state. values holds the block row by row, with blockWidth entries per row.
    /// </summary>
    public override void WriteLongs(BlockRegion region, long[] values, ColorBuffer sourceBuffer, ColorBuffer targetBuffer)
    {
        RowWriter state = new RowWriter();
        state.values = values;
        state.owner = this;
        Bitmap3 bitmap = this.GetBitmap();
        state.imageHeight = bitmap.GetHeight();
        bitmap = this.GetBitmap();
        state.imageWidth = bitmap.GetWidth();
        state.blockWidth = region.GetWidth();
        int rowCount = region.GetHeight();
        state.top = region.GetTop();
        state.left = region.GetLeft();
        state.buffer = this.GetBuffer();
        // The buffer path returns early; without a buffer every value is written to the stream.
        if (state.buffer != null)
        {
            Parallel.For(0, rowCount, new System.Action<int>(state.CopyRow));
            return;
        }

        Parallel.For(0, rowCount, new System.Action<int>(state.WriteRow));
    }

    /// <summary>
    /// Captured state for the parallel row callbacks; its fields are set before Parallel.For starts
    /// and are only read by the callbacks.
    /// </summary>
    private sealed class RowWriter
    {
        public int blockWidth;

        public int imageWidth;

        public int left;

        public int imageHeight;

        public int top;

        public System.Collections.Generic.IList<long> buffer;

        public long[] values;

        public BlockWriter owner;

        /// <summary>
        /// Mirrors the block position on both axes; e.g. imageWidth 10, left 2 and column 0 give x
        /// 7, while imageHeight 5, top 0 and row 0 give image row 4. The value goes to that index
        /// of the row-major buffer.
        /// </summary>
        internal void CopyRow(int row)
        {
            int start = row * this.blockWidth;
            for (int column = 0; column < this.blockWidth; column++)
            {
                int x = this.imageWidth - (column + this.left) - 1;
                int rowOffset = (this.imageHeight - (row + this.top) - 1) * this.imageWidth;
                this.buffer[x + rowOffset] = this.values[start + column];
            }
        }

        /// <summary>
        /// Uses the same mirrored index but writes to the stream at 8 bytes per value; BitConverter
        /// produces the bytes in the machine's byte order.
        /// </summary>
        internal void WriteRow(int row)
        {
            int column;
            int start = row * this.blockWidth;
            for (column = 0; column < this.blockWidth; column++)
            {
                int x = this.imageWidth - (column + this.left) - 1;
                int rowOffset = (this.imageHeight - (row + this.top) - 1) * this.imageWidth;
                int position = (x + rowOffset) * 8;
                // Seek and Write must run as one step, because the row tasks share one stream and
                // another thread could move the position between them.
                lock (this.owner.GetStream())
                {
                    this.owner.GetStream().Seek(position, SeekMode.Begin);
                    this.owner.GetStream().Write(System.BitConverter.GetBytes(this.values[start + column]), 0, 8);
                }
            }
        }
    }
}

/// <summary>
/// Holds a processor, an encoder and a component list, and passes each region to the processor's
/// Run together with the other two.
/// </summary>
internal sealed class DrawCommand: IProcessor2
{
    private readonly IStreamProcessor processor;

    private readonly IBufferEncoder encoder;

    private readonly ComponentList components;

    public DrawCommand(IStreamProcessor processor, IBufferEncoder encoder, ComponentList components)
    {
        this.processor = processor;
        this.encoder = encoder;
        this.components = components;
    }

    /// <summary>
    /// The processor must also implement IAsyncSource; otherwise the cast throws
    /// InvalidCastException.
    /// </summary>
    public void Process(BlockRegion region)
    {
        ((IAsyncSource)this.processor).Run(region, this.components, this.encoder);
    }
}

/// <summary>
/// Extends StateBase with a map mode; the constructor only passes the given state to the base, so
/// mapMode keeps its default until SetState is called.
/// </summary>
internal sealed class StateHolder: StateBase
{
    private MapMode2 mapMode;

    internal StateHolder(StateBase state): base(state)
    {
    }

    internal MapMode2 GetState()
    {
        return this.mapMode;
    }

    internal void SetState(MapMode2 mapMode)
    {
        this.mapMode = mapMode;
    }
}

/// <summary>
/// Forwards the profile, name and description accessors to one ProfileData object. The
/// parameterless constructor uses a ProfileData built by its own parameterless constructor, and
/// SetInner replaces the object that later calls use.
/// </summary>
internal sealed class ProfileHolder
{
    private ProfileData data;

    public ProfileHolder()
    {
        this.SetInner(new ProfileData());
    }

    public ProfileHolder(ColorProfile profile, string name, string description)
    {
        this.SetInner(new ProfileData(profile, name, description));
    }

    public ColorProfile GetProfile()
    {
        return this.GetInner().GetProfile();
    }

    public void SetProfile(ColorProfile profile)
    {
        this.GetInner().SetProfile(profile);
    }

    public string GetName()
    {
        return this.GetInner().GetName();
    }

    public void SetName(string name)
    {
        this.GetInner().SetName(name);
    }

    public string GetDescription()
    {
        return this.GetInner().GetDescription();
    }

    public void SetDescription(string description)
    {
        this.GetInner().SetDescription(description);
    }

    public ProfileData GetInner()
    {
        return this.data;
    }

    public void SetInner(ProfileData data)
    {
        this.data = data;
    }

    /// <summary>
    /// The accessor is built around the current inner ProfileData rather than around this holder.
    /// </summary>
    public ProfileAccessor CreateAccessor()
    {
        return new ProfileAccessor(new ProfileAccessorImpl(this.GetInner()));
    }
}

/// <summary>
/// Serializes a TiffDirectoryEntry field by field in a fixed order, so a matching reader must
/// consume the same sequence.
/// </summary>
internal sealed class DirectoryEntryWriter: ComponentSerializer
{
    public DirectoryEntryWriter()
    {
    }

    internal override void WriteTo(RecordBase record, System.IO.BinaryWriter writer)
    {
        // The cast throws InvalidCastException for any other non-null record type.
        TiffDirectoryEntry entry = (TiffDirectoryEntry)record;
        // Style and kind are written as 32-bit values, little-endian as BinaryWriter always
        // writes.
        writer.Write((uint)entry.GetStyle());
        writer.Write((uint)entry.GetKind());
        new ShortWriter().WriteTo(entry.GetShortValue(), writer);
        new LongWriter().WriteTo(entry.GetFirstValue(), writer);
        new LongWriter().WriteTo(entry.GetSecondValue(), writer);
        writer.Write(entry.GetFlags());
        writer.Write(entry.GetVersion());
        // The style is passed to the brush serializer as well as being written at the start of the
        // record.
        new BrushSerializer(entry.GetStyle()).Serialize(entry.GetBrush(), writer);
    }
}

/// <summary>
/// Draws nothing.
/// </summary>
internal sealed class NoOpRenderer: PointDrawerBase
{
    public NoOpRenderer()
    {
    }

    internal override void Render(StateBase state, Aspose.Drawing.Graphics graphics, DeviceContext context)
    {
        // The cast still checks the state's type and throws InvalidCastException for a non-null
        // state that is not an IRenderNode; the result is discarded.
        _ = (IRenderNode)state;
    }
}

/// <summary>
/// Fills spans of an int-per-pixel target from a span source and decides at construction how pixels
/// are combined. Opaque sources are read straight into the target where coverage is full. Other
/// sources are read into a scratch row and then blended into the target.
/// </summary>
internal sealed class AlphaSpanFiller: SpanFillerBase
{
    /// <summary>
    /// Scratch row as wide as the image; every span length passed to the fill methods must fit in
    /// it.
    /// </summary>
    private int[] buffer;

    /// <summary>
    /// Blend used at full coverage.
    /// </summary>
    private PixelBlend.BlendOperation opaqueBlend;

    /// <summary>
    /// Blend that also weights by a coverage alpha, used for partial coverage.
    /// </summary>
    private PixelBlend.BlendOperation alphaBlend;

    private bool directCopy;

    /// <summary>
    /// Set when the source is vertically invariant, so one read serves every row of a column or
    /// rectangle.
    /// </summary>
    private bool repeatRows;

    public AlphaSpanFiller(BitmapImage image, RecordWriter writer, SpanWriter.SpanSource source): base(image, writer, source)
    {
        this.buffer = new int[((Document2)image).GetWidth()];
        PixelBlend.BlendOptions options = PixelBlend.BlendOptions.None;
        // A source that is not flagged opaque needs its own alpha applied.
        if ((source.GetFlags() & SpanFlags.Opaque) == 0)
        {
            options |= PixelBlend.BlendOptions.SourceAlpha;
        }

        // Source-copy compositing is chosen only when the writer's source is not an IAlphaSource.
        if (writer.GetCompositingKind() == CompositingKind.SourceCopy && !(writer.GetSource() is IAlphaSource))
        {
            options |= PixelBlend.BlendOptions.SourceCopy;
        }

        this.opaqueBlend = PixelBlend.SelectOperation(options);
        this.alphaBlend = PixelBlend.SelectOperation(options | PixelBlend.BlendOptions.Coverage);
        this.directCopy = false;
        // Opaque sources skip blending where coverage is full and write directly into the target
        // pixels.
        if ((source.GetFlags() & SpanFlags.Opaque) != 0)
        {
            this.directCopy = true;
        }

        this.repeatRows = (source.GetFlags() & SpanFlags.VerticallyInvariant) != 0;
    }

    /// <summary>
    /// For a fully covered span, reads directly into the target, or reads into the scratch row and
    /// blends at 255.
    /// </summary>
    public override void FillSpan(int x, int y, int count)
    {
        int offset = this.GetTarget().GetOffset(x, y);
        if (this.directCopy)
        {
            this.GetSpanSource().ReadPixels(x, y, this.GetTarget().GetPixels(), offset, count);
            return;
        }

        int[] pixels = this.buffer;
        this.GetSpanSource().ReadPixels(x, y, pixels, 0, count);
        this.opaqueBlend(this.GetTarget().GetPixels(), offset, pixels, 0, count, 255);
    }

    /// <summary>
    /// Walks the runs until a length of 0 or less. Each run uses coverage[index]: 0 skips the run,
    /// 255 copies or blends it fully, and other values blend with that alpha. Example: runs {3, 2,
    /// 0} with coverage {255, 128} copy three pixels, blend two at 128 and stop. With a per-pixel
    /// mask, index advances by the run length, so the next run's coverage is read at its first
    /// pixel.
    /// </summary>
    public override void FillMaskedSpans(int x, int y, byte[] coverage, short[] runs)
    {
        int index, offset, runLength, spanLength;
        int[] pixels = this.buffer;
        offset = this.GetTarget().GetOffset(x, y);
        SpanWriter.SpanSource source = this.GetSpanSource();
        index = 0;
        // Opaque sources copy fully covered runs straight into the target, while partial runs
        // still go through the scratch row and alphaBlend.
        if (this.directCopy || (source.GetFlags() & SpanFlags.Opaque) != 0)
        {
            while (true)
            {
                runLength = (int)runs[index];
                if (runLength <= 0)
                {
                    break;
                }

                byte alpha = coverage[index];
                if (alpha != 0)
                {
                    if (alpha == 255)
                    {
                        source.ReadPixels(x, y, this.GetTarget().GetPixels(), offset, runLength);
                    }
                    else
                    {
                        source.ReadPixels(x, y, pixels, 0, runLength);
                        this.alphaBlend(this.GetTarget().GetPixels(), offset, pixels, 0, runLength, alpha);
                    }
                }

                offset += runLength;
                if (this.IsPerPixelMask())
                {
                    index += runLength;
                }
                else
                {
                    index++;
                }

                // x moves with offset so the source is sampled at the same pixels the target
                // receives.
                x += runLength;
            }
        }
        else
        {
            // Non-opaque sources always go through the scratch row so that the chosen blend
            // applies the source alpha.
            while (true)
            {
                spanLength = (int)runs[index];
                if (spanLength <= 0)
                {
                    break;
                }

                byte alpha = coverage[index];
                if (alpha != 0)
                {
                    source.ReadPixels(x, y, pixels, 0, spanLength);
                    if (alpha == 255)
                    {
                        this.opaqueBlend(this.GetTarget().GetPixels(), offset, pixels, 0, spanLength, 255);
                    }
                    else
                    {
                        this.alphaBlend(this.GetTarget().GetPixels(), offset, pixels, 0, spanLength, alpha);
                    }
                }

                offset += spanLength;
                if (this.IsPerPixelMask())
                {
                    index += spanLength;
                }
                else
                {
                    index++;
                }

                x += spanLength;
            }
        }
    }

    /// <summary>
    /// Fills a vertical run of count pixels at x, stepping offset by the target stride and y by one
    /// per pixel. Every loop here is do-while, so at least one pixel is written even when count is
    /// 0 or less.
    /// </summary>
    public override void FillPixelsWithAlpha(int x, int y, int count, byte alpha)
    {
        int[] pixels = this.buffer;
        int offset = this.GetTarget().GetOffset(x, y);
        SpanWriter.SpanSource source = this.GetSpanSource();
        int stride = ((FillerLayout)this.GetTarget()).GetStride();
        int color;
        PixelBlend.BlendOperation blend;
        // A vertically invariant source is read once at (x, y), and that pixel is reused for every
        // row.
        if (this.repeatRows)
        {
            source.ReadPixels(x, y, pixels, 0, 1);
            color = pixels[0];
            if (this.directCopy)
            {
                if (255 == alpha)
                {
                    int remaining;
                    do
                    {
                        this.GetTarget().GetPixels()[offset] = color;
                        offset += stride;
                        remaining = count - 1;
                        count = remaining;
                    }
                    while (remaining > 0);
                    return;
                }

                int left;
                do
                {
                    // Opaque color with partial alpha is mixed with each existing target pixel.
                    this.GetTarget().GetPixels()[offset] = AlphaMath.Blend(color, this.GetTarget().GetPixels()[offset], (int)alpha);
                    offset += stride;
                    left = count - 1;
                    count = left;
                }
                while (left > 0);
                return;
            }

            // Full alpha uses the opaque blend; otherwise the coverage blend with alpha is used.
            blend = 255 == alpha ? this.opaqueBlend : this.alphaBlend;
            int rest;
            do
            {
                blend(this.GetTarget().GetPixels(), offset, pixels, 0, 1, alpha);
                offset += stride;
                rest = count - 1;
                count = rest;
            }
            while (rest > 0);
            return;
        }

        // Otherwise the source is read again at each y.
        if (this.directCopy)
        {
            if (255 == alpha)
            {
                int pending;
                do
                {
                    source.ReadPixels(x, y, this.GetTarget().GetPixels(), offset, 1);
                    y++;
                    offset += stride;
                    pending = count - 1;
                    count = pending;
                }
                while (pending > 0);
                return;
            }

            int outstanding;
            do
            {
                source.ReadPixels(x, y, pixels, 0, 1);
                this.GetTarget().GetPixels()[offset] = AlphaMath.Blend(pixels[0], this.GetTarget().GetPixels()[offset], (int)alpha);
                y++;
                offset += stride;
                outstanding = count - 1;
                count = outstanding;
            }
            while (outstanding > 0);
            return;
        }

        PixelBlend.BlendOperation pixelBlend = 255 == alpha ? this.opaqueBlend : this.alphaBlend;
        int countLeft;
        do
        {
            source.ReadPixels(x, y, pixels, 0, 1);
            pixelBlend(this.GetTarget().GetPixels(), offset, pixels, 0, 1, alpha);
            y++;
            offset += stride;
            countLeft = count - 1;
            count = countLeft;
        }
        while (countLeft > 0);
    }

    /// <summary>
    /// Fills a rectangle count pixels wide and rows rows tall, each row starting one stride below
    /// the previous. As in the column fill, each do-while path writes at least one row.
    /// </summary>
    public override void FillRows(int x, int y, int count, int rows)
    {
        int[] pixels = this.buffer;
        int offset = this.GetTarget().GetOffset(x, y);
        SpanWriter.SpanSource source = this.GetSpanSource();
        int stride = ((FillerLayout)this.GetTarget()).GetStride();
        int firstRow;
        PixelBlend.BlendOperation blend;
        if (this.repeatRows)
        {
            // For an opaque invariant source, the first row is read into the target and then
            // copied to each later row, rows - 1 copies in all; with rows 1 the loop body never
            // runs.
            if (this.directCopy)
            {
                source.ReadPixels(x, y, this.GetTarget().GetPixels(), offset, count);
                firstRow = offset;
                while ((rows = rows - 1) > 0)
                {
                    offset += stride;
                    System.Array.Copy(this.GetTarget().GetPixels(), firstRow, this.GetTarget().GetPixels(), offset, count);
                }

                return;
            }

            // For a non-opaque invariant source, one scratch read is blended into every row.
            source.ReadPixels(x, y, pixels, 0, count);
            blend = this.opaqueBlend;
            int remaining;
            do
            {
                blend(this.GetTarget().GetPixels(), offset, pixels, 0, count, 255);
                offset += stride;
                remaining = rows - 1;
                rows = remaining;
            }
            while (remaining > 0);
            return;
        }

        // A varying opaque source is read directly into the target at each row's own y.
        if (this.directCopy)
        {
            int remaining;
            do
            {
                source.ReadPixels(x, y, this.GetTarget().GetPixels(), offset, count);
                y++;
                offset += stride;
                remaining = rows - 1;
                rows = remaining;
            }
            while (remaining > 0);
            return;
        }

        PixelBlend.BlendOperation rowBlend = this.opaqueBlend;
        int left;
        do
        {
            source.ReadPixels(x, y, pixels, 0, count);
            rowBlend(this.GetTarget().GetPixels(), offset, pixels, 0, count, 255);
            y++;
            offset += stride;
            left = rows - 1;
            rows = left;
        }
        while (left > 0);
    }
}

/// <summary>
/// Reads a directory as three UInt16 header values, then the fields the header announces, then a
/// trailing UInt16 checksum, in that order; BinaryReader reads them little-endian.
/// </summary>
internal sealed class DirectoryReader: DirectoryReaderBase
{
    public DirectoryReader()
    {
    }

    internal override ShallowCopyable Read(System.IO.BinaryReader reader)
    {
        DirectoryBuilder builder = new DirectoryBuilder();
        builder.SetLength(reader.ReadUInt16());
        builder.SetVersion(reader.ReadUInt16());
        builder.SetFlags(reader.ReadUInt16());
        // The field count is half the stored length, rounded down; e.g. a length of 6 or 7 gives 3
        // fields.
        builder.SetFields(new DirectoryField[builder.GetLength() / 2]);
        for (int i = 0; i < builder.GetLength() / 2; i++)
        {
            // Each field is read by a new ItemReader and cast, and a non-null result of another
            // type throws InvalidCastException.
            builder.GetFields()[i] = (DirectoryField)new ItemReader().ReadItem(reader);
        }

        // The checksum is read last, after all fields.
        builder.SetChecksum(reader.ReadUInt16());
        return builder;
    }
}
