/// <summary>
///     The color mode header, used only with cache.
/// </summary>
internal sealed class ColorKey
{
    private readonly ZenviNor.FileFormats.Psd.ColorModes colorMode;

    private readonly CompressionType3 pixelFormat;
    private readonly int bitsPerChannel;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ColorKey" /> class.
    /// </summary>
    /// <param name="mode">The color mode.</param>
    /// <param name="format">The pixel format.</param>
    /// <param name="bits">The bits per channel.</param>
    public ColorKey(ZenviNor.FileFormats.Psd.ColorModes mode, CompressionType3 format, int bits)
    {
        colorMode = mode;
        pixelFormat = format;
        bitsPerChannel = bits;
    }

    public ZenviNor.FileFormats.Psd.ColorModes GetColorMode()
    {
        return colorMode;
    }

    public CompressionType3 GetPixelFormat()
    {
        return pixelFormat;
    }

    public int GetBitsPerChannel()
    {
        return bitsPerChannel;
    }

    /// <summary>
    ///     Compares the values of two keys.
    /// </summary>
    /// <param name="left">The first key.</param>
    /// <param name="right">The second key.</param>
    /// <returns>True if they are the same; otherwise false.</returns>
    public static bool operator ==(ColorKey left, ColorKey right)
    {
        if(ReferenceEquals(left, right))
        {
            return true;
        }

        if(ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            // Reached when exactly one side is null, so the result is false.
            return ReferenceEquals(left, null) && ReferenceEquals(right, null);
        }

        return left.colorMode == right.colorMode && left.pixelFormat == right.pixelFormat && left.bitsPerChannel == right.bitsPerChannel;
    }

    /// <summary>
    ///     Compares the values of two keys.
    /// </summary>
    /// <param name="left">The first key.</param>
    /// <param name="right">The second key.</param>
    /// <returns>False if they are the same; otherwise true.</returns>
    public static bool operator !=(ColorKey left, ColorKey right)
    {
        return !(left == right);
    }

    /// <summary>
    ///     Compares the values of two keys.
    /// </summary>
    /// <param name="other">The other key.</param>
    /// <returns>True if they are the same; otherwise false.</returns>
    public override bool Equals(object other)
    {
        var key = other as ColorKey;
        bool result;
        result = false;
        if(key != null)
        {
            result = key.colorMode == colorMode && key.pixelFormat == pixelFormat && key.bitsPerChannel == bitsPerChannel;
        }

        return result;
    }

    /// <summary>
    ///     Returns the hash code for the values stored in this instance.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        ushort mode;
        ushort format;
        // Keeps the low 2 bits of the format, 4 bits of the mode and the bit depth from bit 6 up;
        // format 1, mode 3, 8 bits give 1|12|512 = 525.
        format = (ushort) ((ushort) (short) pixelFormat & 3);
        mode = (ushort) ((ushort) (short) colorMode & 15);
        // Keys that differ only in higher format or mode bits collide, which is allowed because
        // Equals compares all fields in full.
        return format | mode << 2 | bitsPerChannel << 6;
    }

    /// <summary>
    ///     A string representing all three key items.
    /// </summary>
    /// <returns>The text of the key.</returns>
    public override string ToString()
    {
        string format;
        format = ResourceStrings2.GetString(-923771362);
        object mode;
        mode = colorMode;
        object pixels;
        pixels = pixelFormat;
        object bits;
        bits = bitsPerChannel;
        return string.Format(format, mode, pixels, bits);
    }
}
