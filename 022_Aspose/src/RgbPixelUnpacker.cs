using Aspose.PSD;

/// <summary>
/// Unpacks interleaved RGB bytes into ARGB values.
/// </summary>
internal sealed class RgbPixelUnpacker : PixelLoaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RgbPixelUnpacker"/> class.
    /// </summary>
    /// <param name="pixelLoader">The pixel loader.</param>
    /// <param name="host">The host.</param>
    public RgbPixelUnpacker(IPartialArgb32PixelLoader pixelLoader, PngEncoderSettings host)
        : base(pixelLoader, host)
    {
    }

    /// <summary>
    /// Converts 8-bit RGB data to ARGB values.
    /// </summary>
    /// <param name="result">The original data.</param>
    /// <returns>Decoding result.</returns>
    protected override unsafe int[] GetRawRgbDataArray(byte[] result)
    {
        unsafe
        {
            fixed (byte* sourceRef = result)
            {
                byte* source = sourceRef, upper = sourceRef + result.Length;
                // Trailing bytes that do not make a full three-byte triple are dropped.
                var rgbData = new int[result.Length / 3];
                fixed (int* targetRef = rgbData)
                {
                    var target = targetRef;
                    // Stops while a full triple still remains, so no read goes past the end.
                    while (source + 2 < upper)
                    {
                        *target = unchecked((int)0xff000000 | *source << 16 | *(source + 1) << 8 | *(source + 2));
                        ++target;
                        source += 3;
                    }
                }

                return rgbData;
            }
        }
    }

    /// <summary>
    /// Converts 16-bit RGB data to 64-bit ARGB values.
    /// </summary>
    /// <param name="result">The original data.</param>
    /// <returns>Decoding result.</returns>
    protected override long[] GetRawRgbDataArrayDepth16(byte[] result)
    {
        var length = result.Length;
        // Six bytes per pixel, two big-endian bytes per channel.
        var rgbData = new long[length / 6];
        var curPos = 0;

        // The loop reads six bytes at a time; trailing bytes short of six are ignored.
        for (var i = 0; i + 5 < length; i += 6)
        {
            var r = ((((long)result[i]) << 8) | ((long)result[i + 1]));
            var g = ((((long)result[i + 2]) << 8) | ((long)result[i + 3]));
            var b = ((((long)result[i + 4]) << 8) | ((long)result[i + 5]));

            // Merging the R, G, B, and A components into a single 64-bit value.
            rgbData[curPos++] = unchecked((long)0xFFFF000000000000) | (r << 32) | (g << 16) | b;
        }
        return rgbData;
    }
}
