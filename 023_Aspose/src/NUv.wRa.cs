/*
 * Holds a color as four packed 8-bit ink values (cyan, magenta, yellow and black) and converts to
 * and from RGB; each channel passed to a factory must lie in 0 to 255.
 */
using System;

internal struct ArgbColor
{
    private readonly int packedValue;

    private ArgbColor(int packedValue)
    {
        this.packedValue = packedValue;
    }

    /// <summary>
    /// Cyan is the low byte and black the top byte, matching the order Pack uses.
    /// </summary>
    public byte Cyan() => (byte)packedValue;

    public byte Magenta() => (byte)(packedValue >>> 8);

    public byte Yellow() => (byte)(packedValue >>> 16);

    public byte Black() => (byte)(packedValue >>> 24);

    public static ArgbColor FromPacked(int packedValue)
    {
        return new ArgbColor(packedValue);
    }

    public static ArgbColor Create(int cyan, int magenta, int yellow, int black)
    {
        ArgbColor.Validate(cyan, ResourceCache.Lookup(596719494));
        ArgbColor.Validate(magenta, ResourceCache.Lookup(596719501));
        ArgbColor.Validate(yellow, ResourceCache.Lookup(596719615));
        ArgbColor.Validate(black, ResourceCache.Lookup(596719584));

        return new ArgbColor(Pack(
            (byte)cyan,
            (byte)magenta,
            (byte)yellow,
            (byte)black));
    }

    /// <summary>
    /// Splits 0xAARRGGBB into its channels; alpha is range-checked but does not reach the result.
    /// </summary>
    public static ArgbColor FromArgb(int rgba)
    {
        return FromRgb(
            (rgba >> 16) & 0xFF,
            (rgba >> 8) & 0xFF,
            rgba & 0xFF,
            (rgba >> 24) & 0xFF);
    }

    public static ArgbColor FromRgb(int r, int g, int b, int a)
    {
        ArgbColor.Validate(r, ResourceCache.Lookup(596753933));
        ArgbColor.Validate(g, ResourceCache.Lookup(596719431));
        ArgbColor.Validate(b, ResourceCache.Lookup(596719437));
        ArgbColor.Validate(a, ResourceCache.Lookup(596719281));
        // Black is the smallest complement of r, g and b; r=255, g=0, b=0 gives black 0 and
        // magenta and yellow 255.
        int num = Math.Min(Math.Min(255 - r, 255 - g), 255 - b);
        // All three inputs at 0 give black 255, where the divisor 255 - num would be zero, so that
        // case returns pure black below.
        if (num < 255)
        {
            // Each ink is rescaled against the remaining non-black range: r=128, g=64, b=0 gives
            // black 127, cyan 0, magenta 127 and yellow 255.
            int defaultValue = (255 * (255 - r - num) / (255 - num));
            int defaultValue2 = (255 * (255 - g - num) / (255 - num));
            int defaultValue3 = (255 * (255 - b - num) / (255 - num));
            return ArgbColor.Create(defaultValue, defaultValue2, defaultValue3, num);
        }
        return ArgbColor.Create(0, 0, 0, 255);
    }

    public int Packed()
    {
        return packedValue;
    }

    public int ToArgb()
    {
        // Alpha is always 255 and each channel is (255 - ink) * (255 - black) / 255, so cyan 0,
        // magenta 127, yellow 255 and black 127 give 0xFF804000.
        return (int)(0xFF000000u | ((255 - Cyan()) * (255 - Black()) / 255 << 16) | ((255 - Magenta()) * (255 - Black()) / 255 << 8) | ((255 - Yellow()) * (255 - Black()) / 255));
    }

    private static int Pack(byte d, byte v, byte c, byte t)
    {
        return (d | v << 8) | c << 16 | t << 24;
    }

    private static void Validate(int d, string v)
    {
        if (d > 0xFF || d < 0)
        {
            throw new ArgumentException(string.Format(ResourceCache.Lookup(596872535), v, d));
        }
    }
}
