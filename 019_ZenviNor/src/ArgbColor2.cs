/*
 * Packs four 8-bit channels into one int, with blue in bits 0-7, green in 8-15, red in 16-23 and
 * alpha in 24-31, and reads each back by shifting and truncating to a byte. The component factory
 * range-checks every channel before packing, while the int factory stores its value as given.
 * ConvertToCmyk and ToCmykInt convert between this packing and a packing where the top channel
 * acts as a black level.
 */
using System;

/// <summary>
/// Chan independent col struct with public acces
///<br> 31-24 Ch4 </br>
///<br> 23-16 Ch3 </br>
///<br> 15-8  Ch2 </br>
///<br> 7-0   Ch1 </br>
/// </summary>
internal struct ArgbColor2
{
    private readonly int abgrColor;

    private ArgbColor2(int abgrColor)
    {
        this.abgrColor = abgrColor;
    }

    public byte GetBlue()
    {
        return (byte) abgrColor;
    }

    public byte GetGreen()
    {
        return (byte) (abgrColor >> 8);
    }

    public byte GetRed()
    {
        return (byte) (abgrColor >> 16);
    }

    public byte GetAlpha()
    {
        return (byte) (abgrColor >> 24);
    }

    public static ArgbColor2 Create(int argb)
    {
        return new ArgbColor2(argb);
    }

    public static ArgbColor2 Create(int blue, int green, int red, int alpha)
    {
        ValidateColor(blue, ResourceStrings2.GetString(-923321526));
        ValidateColor(green, ResourceStrings2.GetString(-923321505));
        ValidateColor(red, ResourceStrings2.GetString(-923321567));
        ValidateColor(alpha, ResourceStrings2.GetString(-923321548));
        return new ArgbColor2(ABGRcomponentsToIntNative((byte) blue, (byte) green, (byte) red, (byte) alpha));
    }

    public static ArgbColor2 ConvertToCmyk(int argb)
    {
        // The packed value is unpacked from the top byte downward into a, r, g, b in that order.
        int a = ((argb >> 24) & 255);
        int r = ((argb >> 16) & 255);
        int g = ((argb >> 8) & 255);
        int b = (argb) & 255;
        return ConvertToCmyk(a, r, g, b);
    }

    public static ArgbColor2 ConvertToCmyk(int r, int g, int b, int alpha)
    {
        ValidateColor(r, ResourceStrings2.GetString(-923320725));
        ValidateColor(g, ResourceStrings2.GetString(-923320705));
        ValidateColor(b, ResourceStrings2.GetString(-923320763));
        ValidateColor(alpha, ResourceStrings2.GetString(-923320759));
        // k is the smallest complement among alpha, b and g, and r plays no part in the result.
        // Example: r=0, g=255, b=128, alpha=0 gives k=min(255,127,0)=0, then nr=0, ng=127 and
        // nb=255, so Create stores blue 0, green 127, red 255 and alpha 0.
        int k = Math.Min(Math.Min(255 - alpha, 255 - b), 255 - g);
        // When alpha, b and g are all 0, k is 255 and the divisor 255 - k would be zero, so this
        // branch is skipped and all three channels are set to 0.
        if (k < 255)
        {
            int nr = 255 * (255 - g - k) / (255 - k);
            int ng = 255 * (255 - b - k) / (255 - k);
            int nb = 255 * (255 - alpha - k) / (255 - k);
            return Create(nr, ng, nb, k);
        }

        return Create(0, 0, 0, k);
    }

    public int ToArgb()
    {
        return abgrColor;
    }

    public int ToCmykInt()
    {
        // The top byte is always 255, and each lower byte is a channel complement scaled by (255 -
        // alpha)/255. Example: blue 0, green 127, red 255, alpha 0 gives 255, 128 and 0, which is
        // 0xFFFF8000.
        int result = unchecked((int) 0xFF000000);
        result |= (255 - GetBlue()) * (255 - GetAlpha()) / 255 << 16;
        result |= (255 - GetGreen()) * (255 - GetAlpha()) / 255 << 8;
        result |= (255 - GetRed()) * (255 - GetAlpha()) / 255;
        return result;
    }

    private static int ABGRcomponentsToIntNative(byte blue, byte green, byte red, byte alpha)
    {
        // Shifting alpha left by 24 can set the sign bit, so any alpha above 127 yields a negative
        // int.
        return (blue) | green << 8 | red << 16 | alpha << 24;
    }

    private static void ValidateColor(int label, string color)
    {
        // Only 0 to 255 inclusive pass. Any other value throws ArgumentException carrying the
        // channel label and the value.
        if (label < 0 || label > 255)
        {
            throw new System.ArgumentException(
                string.Format(ResourceStrings2.GetString(-923575491), color, label));
        }
    }
}
