/// <summary>
/// Turns raw pixel and key data into usable values through three small pieces plus an empty marker
/// class. The pixel converter unpacks 16-bit pixels, in either 5-5-5 or 5-6-5 layout, into opaque
/// 32-bit ARGB ints, choosing the layout once from the header. The resampler factory maps a scaling
/// kernel to one of two families of resampler implementations. The key class adds a mutable flags
/// word to its base's equality and hash code.
/// </summary>
[Marker]
internal sealed class ReservedSlot
{
    public ReservedSlot()
    {
    }
}

internal sealed class Rgb16Converter : BitmapCodecBase
{
    /// <summary>
    /// Fixed at construction, so every call to ReadPixelRows uses the same layout.
    /// </summary>
    private readonly bool isRgb565;

    public Rgb16Converter(BitmapInfoHeader header, ByteSource source, DecodeOptions options) : base(header, source, null, options)
    {
        isRgb565 = header.IsRgb565();
    }

    public bool GetSurface()
    {
        return isRgb565;
    }

    /// <summary>
    /// Writes width*height ARGB values into pixels, packed with no padding, while data rows begin
    /// every stride bytes; stride must cover at least 2*width bytes.
    /// </summary>
    public override void ReadPixelRows(int[] pixels, byte[] data, ImageRegion region, int stride)
    {
        if (!isRgb565)
        {
            this.ConvertRgb555(pixels, data, region, stride);
            return;
        }

        this.ConvertRgb565(pixels, data, region, stride);
    }

    /// <summary>
    /// The high bit of each 16-bit word is ignored; each remaining 5-bit channel is scaled from
    /// 0..31 up to 0..255.
    /// </summary>
    private void ConvertRgb555(int[] pixels, byte[] data, ImageRegion region, int stride)
    {
        int row;
        int offset;
        int column;
        int packed;
        int index = 0;
        int width = region.GetWidth();
        {
            int height = region.GetHeight();
            for (row = 0; row < height; row++)
            {
                // Any padding past the last pixel of a row is skipped by restarting at a multiple
                // of stride.
                offset = stride * row;
                for (column = 0; column < width; column++)
                {
                    // Pixels are little-endian: the low byte comes first. For example, bytes
                    // 0x1F,0x7C give 0x7C1F.
                    packed = (data[offset++]) | (data[offset++] << 8);
                    // The factor is 255/31, so a channel value of 31 gives 255, and 16 gives
                    // round(131.6) = 132.
                    int red = (int)System.Math.Round((8.225806451612904d * ((packed & (31744)) >> 10)));

                    int green = (int)System.Math.Round((8.225806451612904d * ((packed & (992)) >> 5)));

                    int blue = (int)System.Math.Round((8.225806451612904d * (packed & (31))));

                    // ORing in 0xFF000000 makes alpha 255, so every pixel is opaque.
                    int argb = ((int)(((-16777216 | (red << 16)) | (green << 8)) | blue));
                    pixels[index++] = argb;
                }
            }
        }
    }

    /// <summary>
    /// Red and blue keep 5 bits each, while green gets 6 bits, so green is scaled with its own
    /// factor.
    /// </summary>
    private void ConvertRgb565(int[] pixels, byte[] data, ImageRegion region, int stride)
    {
        int row;
        int offset;
        int column;
        int packed;
        int index = 0;
        int width = region.GetWidth();
        {
            int height = region.GetHeight();
            for (row = 0; row < height; row++)
            {
                offset = stride * row;
                for (column = 0; column < width; column++)
                {
                    packed = (data[offset++]) | (data[offset++] << 8);
                    int red = (int)System.Math.Round((8.225806451612904d * ((packed & (63488)) >> 11)));

                    // The factor is 255/63, so 63 gives 255, and 32 gives round(129.52) = 130.
                    int green = (int)System.Math.Round((4.0476190476190474d * ((packed & (2016)) >> 5)));

                    int blue = (int)System.Math.Round((8.225806451612904d * (packed & (31))));

                    int argb = ((int)(((-16777216 | (red << 16)) | (green << 8)) | blue));
                    pixels[index++] = argb;
                }
            }
        }
    }
}

internal sealed class DefaultResamplerFactory : ResamplerFactoryBase
{
    public DefaultResamplerFactory()
    {
    }

    /// <summary>
    /// Lanczos3, Wbrf and Adaptive each map to one whole-array transform; any other kernel value
    /// throws.
    /// </summary>
    public IIntArrayTransform CreateResampler(ScalingKernel kernel)
    {
        IIntArrayTransform result = null;
        switch (kernel)
        {
            case ScalingKernel.Lanczos3:
                {
                    result = new ImageScaler(new LanczosFilter());
                    break;
                }

            case ScalingKernel.Wbrf:
                {
                    result = new WbrfResampler();
                    break;
                }

            case ScalingKernel.Adaptive:
                {
                    result = new AdaptiveResampler();
                    break;
                }

            default:
                {
                    throw new DecodeException5(string.Format(ResourceStrings.GetString(-1405835404), kernel.GetType().FullName));
                }
        }

        return result;
    }

    /// <summary>
    /// Covers the same three kernels as CreateResampler, but returns sequence transforms.
    /// </summary>
    public ISequenceTransform CreateAsyncResampler(ScalingKernel kernel)
    {
        ISequenceTransform result = null;
        switch (kernel)
        {
            case ScalingKernel.Lanczos3:
                {
                    result = new KernelResampler(new LanczosFilter());
                    break;
                }

            case ScalingKernel.Wbrf:
                {
                    result = new HermiteResampler();
                    break;
                }

            case ScalingKernel.Adaptive:
                {
                    result = new Resampler();
                    break;
                }

            default:
                {
                    throw new DecodeException5(string.Format(ResourceStrings.GetString(-1405835404), kernel.GetType().FullName));
                }
        }

        return result;
    }
}

internal sealed class FlaggedKey : ForwardingBase
{
    private uint flags;

    internal FlaggedKey(ReadContext context) : base(context)
    {
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        flags = value;
    }

    /// <summary>
    /// Two keys match only when the base comparison succeeds and the flags are equal.
    /// </summary>
    protected bool IsEqualTo(FlaggedKey other)
    {
        return base.IsEqualTo((ReadContext)other) && flags == other.flags;
    }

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

        // An exact runtime-type match is required, so a derived type never equals a FlaggedKey.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return this.IsEqualTo((FlaggedKey)obj);
    }

    public override int GetHashCode()
    {
        // Flags feed into the hash, so changing them with SetFlags changes both the hash and
        // equality; a key must not be changed while it is stored in a hashed collection.
        return base.GetHashCode() * 397 ^ (int)flags;
    }
}
