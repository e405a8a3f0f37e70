/*
 * Holds an image's header, pixel bytes and mask bytes, and answers size, equality and decoding
 * requests from them. Width and height come from whichever of two header types is present.
 * LoadImage decodes the bytes from GetImageData through Canvas2 and falls back to an empty raster
 * of the header's size. LoadIndices turns that image into a pixel array. Equality and hashing
 * compare the header and both arrays by content.
 */
using System;
using System.IO;

internal sealed partial class ImageBlock : ShallowCloneable
{
    private BinaryRecord13 header;
    private byte[] pixels;
    private byte[] mask;

    internal BinaryRecord13 GetHeader()
    {
        return this.header;
    }

    internal void SetHeader(BinaryRecord13 value)
    {
        this.header = value;
    }

    public int GetWidth()
    {
        // A null header fails both type tests, so it throws ArgumentException just like an unknown
        // header type.
        if (GetHeader() is UShortPair3)
        {
            return (GetHeader() as UShortPair3).GetFirstValue();
        }
        else if (GetHeader() is RasterHeader)
        {
            return (GetHeader() as RasterHeader).GetWidth();
        }
        else
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922805425));
        }
    }

    public int GetHeight()
    {
        if (GetHeader() is UShortPair3)
        {
            return (GetHeader() as UShortPair3).GetSecondValue();
        }
        else if (GetHeader() is RasterHeader)
        {
            return (GetHeader() as RasterHeader).GetHeight();
        }
        else
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922805425));
        }
    }

    public byte[] GetPixels()
    {
        return pixels;
    }
    public void SetPixels(byte[] value)
    {
        pixels = value;
    }
    public byte[] GetMask()
    {
        return mask;
    }
    public void SetMask(byte[] value)
    {
        mask = value;
    }

    /// <summary>
    /// Returns null when there are no pixels, or when the mode is neither Surrogate nor Indexed.
    /// </summary>
    private int[] GetSurrogateColors(ParameterMode mode, PositionedItems colorPalette)
    {
        if (pixels == null)
        {
            return null;
        }

        int[] surrogateColors;
        using (var stream = new MemoryStream(pixels))
        using (var reader = new BinaryReader(stream))
        {
            switch (mode)
            {
                case ParameterMode.Surrogate:
                    // The entry count is pixels.Length / 4, so trailing bytes past a multiple of
                    // four produce no entry.
                    int count = pixels.Length / 4;
                    surrogateColors = new int[count];
                    for (int i = 0; i < count; i++)
                    {
                        ByteQuad quad = (ByteQuad) new ThreeByteReader().ReadEntity(reader);
                        surrogateColors[i] = Color2.FromRgb(quad.GetChannelC(), quad.GetChannelB(),
                            quad.GetChannelA()).ToArgb();
                    }

                    break;
                case ParameterMode.Indexed:
                    if (colorPalette == null)
                    {
                        throw new ArgumentNullException(ResourceStrings2.GetString(-922805468));
                    }

                    // Each entry is a little-endian signed 16-bit palette index, so a 6-byte array
                    // yields three colors.
                    surrogateColors = new int[pixels.Length / 2];
                    for (int i = 0; i < surrogateColors.Length; i++)
                    {
                        short index = reader.ReadInt16();
                        ColorBytes color = colorPalette.GetItems()[index];
                        surrogateColors[i] = Color2.FromRgb(color.GetRed(), color.GetGreen(), color.GetBlue()).ToArgb();
                    }

                    break;
                default:
                    surrogateColors = null;
                    break;
            }
        }

        return surrogateColors;
    }

    private static int GetBitNumberInIndexed(int value)
    {
        // Returns the position of the lowest set bit, so 12 (binary 1100) gives 2. Zero has no set
        // bit and throws ArgumentException.
        for (int n = 0; n < 32; n++)
        {
            if ((value & (1 << n)) != 0)
            {
                return n;
            }
        }

        throw new ArgumentException(ResourceStrings2.GetString(-922805463));
    }

    protected bool EqualsCore(ImageBlock other)
    {
        return Equals(header, other.header) && TextLayout2.ArraysEqual(pixels, other.pixels) &&
               TextLayout2.ArraysEqual(mask, other.mask);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Requiring the exact runtime type means the cast in the call below cannot fail.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return EqualsCore((ImageBlock) obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // The arrays contribute a hash of their content, matching EqualsCore.
            int hashCode = (header != null ? header.GetHashCode() : 0) * 397 ^
                           ArrayHelper.GetArrayHashCode(pixels);
            return hashCode * 397 ^ ArrayHelper.GetArrayHashCode(mask);
        }
    }

    public RasterImage3 LoadImage(PathData3 path)
    {
        RasterImage3 image;
        // Any exception while getting or decoding the data, including a failed cast to
        // RasterImage3, yields a blank image instead.
        try
        {
            image = (RasterImage3) Canvas2.OpenStream(new MemoryStream(GetImageData(path)));
        }
        catch (Exception)
        {
            // Math.Abs is needed because GetHeight can return a negative value. If the header is
            // of neither known type, this fallback throws as well.
            image = new RasterImage3(GetWidth(), Math.Abs(GetHeight()));
        }

        return image;
    }

    public int[] LoadIndices(PathData3 path)
    {
        return PixelDecoder4.ToPixelArray(LoadImage(path));
    }
}
