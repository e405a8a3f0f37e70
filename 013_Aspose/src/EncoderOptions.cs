/*
 * Holds a target pixel format (BMP or PNG) and a bit depth, and checks every pair through
 * ValidateOptions whenever it is constructed or changed. CreateEncoder turns the pair into an
 * encoder description. It first picks or builds the palette, then returns either BMP format
 * settings or a PNG header that carries that palette. The PNG color type is derived from the
 * depth.
 */
using System;

internal sealed class EncoderOptions : EncoderBase
{
    private PixelFormat outputFormat;
    private int bitCount;

    /// <summary>
    /// The default is PNG at 32 bits.
    /// </summary>
    public EncoderOptions() : this(PixelFormat.Png, 32)
    {
    }

    public EncoderOptions(PixelFormat format, int depth = 32)
    {
        ValidateOptions(format, depth);
        outputFormat = format;
        bitCount = depth;
    }

    public PixelFormat GetPixelFormat() => outputFormat;

    public void SetPixelFormat(PixelFormat format)
    {
        // Each setter validates the new value against the other current value before assigning, so
        // a rejected call leaves both fields unchanged. For example, switching from BMP at 1 or 4
        // bits to PNG throws until the depth is changed first.
        ValidateOptions(format, GetBitDepth());
        outputFormat = format;
    }

    public int GetBitDepth() => bitCount;

    public void SetBitDepth(int depth)
    {
        ValidateOptions(GetPixelFormat(), depth);
        bitCount = depth;
    }

    internal ColorType GetColorType()
    {
        // Maps the depth to a PNG color type: 8 gives indexed, 16 grayscale with alpha, 24
        // truecolor and 32 truecolor with alpha. Any other depth throws.
        switch (GetBitDepth())
        {
            case 8:
                return ColorType.IndexedColor;
            case 16:
                return ColorType.GrayscaleWithAlpha;
            case 24:
                return ColorType.Truecolor;
            case 32:
                return ColorType.TruecolorWithAlpha;
            default:
                throw new ArgumentException(ResourceDecoder.GetString(-1300546428));
        }
    }

    internal EncoderBase CreateEncoder(ReadContext source)
    {
        ColorPalette palette = GetPalette();
        int depth = GetBitDepth();
        // This is the full palette size for the depth, for example 16 entries at 4 bits and 256 at
        // 8 bits.
        int paletteSize = (int)Math.Pow(2d, depth);
        // A configured palette is used as it is, apart from the BMP padding below. Without one,
        // depths 2 to 8 get a palette built from the source with 2^depth entries, depth 1 gets a
        // monochrome palette, and deeper formats get no palette.
        if (palette != null)
        {
            // At 8 bits or less, BMP palettes shorter than 2^depth are padded up to full size; the
            // added entries are zero.
            if (GetPixelFormat() == PixelFormat.Bmp && depth <= 8 && palette.GetEntryCount() < paletteSize)
            {
                int[] entries = GetPalette().GetEntries();
                Array.Resize(ref entries, paletteSize);
                palette = new ArgbColorPalette(entries);
            }
        }
        else if (depth > 1 && depth <= 8)
        {
            palette = GifCompressInfo.CreatePalette(source as TiffReadContext, paletteSize);
        }
        else if (depth == 1)
        {
            palette = GifCompressInfo.CreateMonochromePalette();
        }

        if (GetPixelFormat() == PixelFormat.Bmp)
        {
            var settings = new ImageFormatSettings();
            settings.SetBitsPerPixel(depth);
            // BMP output gets Rgb compression, an empty color table and the palette chosen above.
            settings.SetBitfields(BmpCompression.Rgb);
            settings.SetColorTable(new ColorTable());
            settings.SetPalette(palette);
            return settings;
        }
        else
        {
            var header = new PngImageHeader();
            header.ColorType(GetColorType());
            header.SetPalette(palette);
            return header;
        }
    }

    internal static void ValidateOptions(PixelFormat format, int depth)
    {
        // BMP accepts 1, 4, 8, 24 and 32 bits and PNG accepts 8, 16, 24 and 32. Any other format
        // throws whatever the depth, and each message carries the rejected depth or format.
        if (format == PixelFormat.Bmp)
        {
            if (Array.Exists(new[] { 1, 4, 8, 24, 32 }, value => value == depth))
            {
                return;
            }

            throw new ArgumentException(ResourceDecoder.GetString(-1300546721) + depth.ToString(), ResourceDecoder.GetString(-1300546682));
        }

        if (format == PixelFormat.Png)
        {
            if (Array.Exists(new[] { 8, 16, 24, 32 }, value => value == depth))
            {
                return;
            }

            throw new ArgumentException(ResourceDecoder.GetString(-1300546366) + depth.ToString(), ResourceDecoder.GetString(-1300546710));
        }

        throw new ArgumentException(ResourceDecoder.GetString(-1300546565) + format.ToString(), ResourceDecoder.GetString(-1300547048));
    }
}
