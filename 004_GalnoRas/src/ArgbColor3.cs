/*
 * Represents an immutable color as one packed 32-bit ARGB integer, with a table of named colors
 * built from raw packed values. Colors come in either as a ready packed int or as four channel
 * values, which are clamped to 0–255 and shifted into place. The channel accessors undo that
 * packing with shifts and masks. Conversion to and from System.Drawing.Color, and lookup by name,
 * are handed to SystemColorConverter. Equality, hashing and the == and != operators all compare
 * only the packed int, so two distinct instances with the same value count as equal.
 */
using System.Drawing;

[CodecMarker]
internal sealed partial class ArgbColor3
{
    /// <summary>
    /// Each named color wraps a packed ARGB int with alpha in the top byte, so any value whose
    /// alpha is 128 or more is negative. White at -1 has every bit set, and Alpha(), Red2(),
    /// Green2() and Blue2() each read 255 from it.
    /// </summary>
    public static readonly ArgbColor3 AliceBlue = new ArgbColor3(-984833);
    public static readonly ArgbColor3 AntiqueWhite = new ArgbColor3(-332841);
    public static readonly ArgbColor3 Aqua = new ArgbColor3(-16711681);
    public static readonly ArgbColor3 Aquamarine = new ArgbColor3(-8388652);
    public static readonly ArgbColor3 Azure = new ArgbColor3(-983041);
    public static readonly ArgbColor3 Beige = new ArgbColor3(-657956);
    public static readonly ArgbColor3 Bisque = new ArgbColor3(-6972);
    public static readonly ArgbColor3 Black = new ArgbColor3(-16777216);
    public static readonly ArgbColor3 BlanchedAlmond = new ArgbColor3(-5171);
    public static readonly ArgbColor3 Blue = new ArgbColor3(-16776961);
    public static readonly ArgbColor3 BlueViolet = new ArgbColor3(-7722014);
    public static readonly ArgbColor3 Brown = new ArgbColor3(-5952982);
    public static readonly ArgbColor3 BurlyWood = new ArgbColor3(-2180985);
    public static readonly ArgbColor3 CadetBlue = new ArgbColor3(-10510688);
    public static readonly ArgbColor3 Chartreuse = new ArgbColor3(-8388864);
    public static readonly ArgbColor3 Chocolate = new ArgbColor3(-2987746);
    public static readonly ArgbColor3 Coral = new ArgbColor3(-32944);
    public static readonly ArgbColor3 CornflowerBlue = new ArgbColor3(-10185235);
    public static readonly ArgbColor3 Cornsilk = new ArgbColor3(-1828);
    public static readonly ArgbColor3 Crimson = new ArgbColor3(-2354116);
    /// <summary>
    /// Cyan packs the same value as Aqua, so the two are separate instances that still compare
    /// equal through IsEqual and hash alike.
    /// </summary>
    public static readonly ArgbColor3 Cyan = new ArgbColor3(-16711681);
    public static readonly ArgbColor3 DarkBlue = new ArgbColor3(-16777077);
    public static readonly ArgbColor3 DarkCyan = new ArgbColor3(-16741493);
    public static readonly ArgbColor3 DarkGoldenrod = new ArgbColor3(-4684277);
    public static readonly ArgbColor3 DarkGray = new ArgbColor3(-5658199);
    public static readonly ArgbColor3 DarkGreen = new ArgbColor3(-16751616);
    public static readonly ArgbColor3 DarkKhaki = new ArgbColor3(-4343957);
    public static readonly ArgbColor3 DarkMagenta = new ArgbColor3(-7667573);
    public static readonly ArgbColor3 DarkOliveGreen = new ArgbColor3(-11179217);
    public static readonly ArgbColor3 DarkOrange = new ArgbColor3(-29696);
    public static readonly ArgbColor3 DarkOrchid = new ArgbColor3(-6737204);
    public static readonly ArgbColor3 DarkRed = new ArgbColor3(-7667712);
    public static readonly ArgbColor3 DarkSalmon = new ArgbColor3(-1468806);
    public static readonly ArgbColor3 DarkSeaGreen = new ArgbColor3(-7357297);
    public static readonly ArgbColor3 DarkSlateBlue = new ArgbColor3(-12042869);
    public static readonly ArgbColor3 DarkSlateGray = new ArgbColor3(-13676721);
    public static readonly ArgbColor3 DarkTurquoise = new ArgbColor3(-16724271);
    public static readonly ArgbColor3 DarkViolet = new ArgbColor3(-7077677);
    public static readonly ArgbColor3 DeepPink = new ArgbColor3(-60269);
    public static readonly ArgbColor3 DeepSkyBlue = new ArgbColor3(-16728065);
    public static readonly ArgbColor3 DimGray = new ArgbColor3(-9868951);
    public static readonly ArgbColor3 DodgerBlue = new ArgbColor3(-14774017);
    public static readonly ArgbColor3 Firebrick = new ArgbColor3(-5103070);
    public static readonly ArgbColor3 FloralWhite = new ArgbColor3(-1296);
    public static readonly ArgbColor3 ForestGreen = new ArgbColor3(-14513374);
    public static readonly ArgbColor3 Fuchsia = new ArgbColor3(-65281);
    public static readonly ArgbColor3 Gainsboro = new ArgbColor3(-2302756);
    public static readonly ArgbColor3 GhostWhite = new ArgbColor3(-460545);
    public static readonly ArgbColor3 Gold = new ArgbColor3(-10496);
    public static readonly ArgbColor3 Gray = new ArgbColor3(-8355712);
    public static readonly ArgbColor3 Green = new ArgbColor3(-16744448);
    public static readonly ArgbColor3 GreenYellow = new ArgbColor3(-5374161);
    public static readonly ArgbColor3 Goldenrod = new ArgbColor3(-2448096);
    public static readonly ArgbColor3 Honeydew = new ArgbColor3(-983056);
    public static readonly ArgbColor3 HotPink = new ArgbColor3(-38476);
    public static readonly ArgbColor3 IndianRed = new ArgbColor3(-3318692);
    public static readonly ArgbColor3 Indigo = new ArgbColor3(-11861886);
    public static readonly ArgbColor3 Ivory = new ArgbColor3(-16);
    public static readonly ArgbColor3 Khaki = new ArgbColor3(-989556);
    public static readonly ArgbColor3 Lavender = new ArgbColor3(-1644806);
    public static readonly ArgbColor3 LavenderBlush = new ArgbColor3(-3851);
    public static readonly ArgbColor3 LawnGreen = new ArgbColor3(-8586240);
    public static readonly ArgbColor3 LemonChiffon = new ArgbColor3(-1331);
    public static readonly ArgbColor3 LightBlue = new ArgbColor3(-5383962);
    public static readonly ArgbColor3 LightCoral = new ArgbColor3(-1015680);
    public static readonly ArgbColor3 LightCyan = new ArgbColor3(-2031617);
    public static readonly ArgbColor3 LightGoldenrodYellow = new ArgbColor3(-329006);
    public static readonly ArgbColor3 LightGray = new ArgbColor3(-2894893);
    public static readonly ArgbColor3 LightGreen = new ArgbColor3(-7278960);
    public static readonly ArgbColor3 LightPink = new ArgbColor3(-18751);
    public static readonly ArgbColor3 LightSalmon = new ArgbColor3(-24454);
    public static readonly ArgbColor3 LightSeaGreen = new ArgbColor3(-14634326);
    public static readonly ArgbColor3 LightSkyBlue = new ArgbColor3(-7876870);
    public static readonly ArgbColor3 LightSlateGray = new ArgbColor3(-8943463);
    public static readonly ArgbColor3 LightSteelBlue = new ArgbColor3(-5192482);
    public static readonly ArgbColor3 LightYellow = new ArgbColor3(-32);
    public static readonly ArgbColor3 Lime = new ArgbColor3(-16711936);
    public static readonly ArgbColor3 LimeGreen = new ArgbColor3(-13447886);
    public static readonly ArgbColor3 Linen = new ArgbColor3(-331546);
    /// <summary>
    /// Magenta packs the same value as Fuchsia, so the two compare equal even though they are
    /// distinct objects.
    /// </summary>
    public static readonly ArgbColor3 Magenta = new ArgbColor3(-65281);
    public static readonly ArgbColor3 Maroon = new ArgbColor3(-8388608);
    public static readonly ArgbColor3 MediumAquamarine = new ArgbColor3(-10039894);
    public static readonly ArgbColor3 MediumBlue = new ArgbColor3(-16777011);
    public static readonly ArgbColor3 MediumOrchid = new ArgbColor3(-4565549);
    public static readonly ArgbColor3 MediumPurple = new ArgbColor3(-7114533);
    public static readonly ArgbColor3 MediumSeaGreen = new ArgbColor3(-12799119);
    public static readonly ArgbColor3 MediumSlateBlue = new ArgbColor3(-8689426);
    public static readonly ArgbColor3 MediumSpringGreen = new ArgbColor3(-16713062);
    public static readonly ArgbColor3 MediumTurquoise = new ArgbColor3(-12004916);
    public static readonly ArgbColor3 MediumVioletRed = new ArgbColor3(-3730043);
    public static readonly ArgbColor3 MidnightBlue = new ArgbColor3(-15132304);
    public static readonly ArgbColor3 MintCream = new ArgbColor3(-655366);
    public static readonly ArgbColor3 MistyRose = new ArgbColor3(-6943);
    public static readonly ArgbColor3 Moccasin = new ArgbColor3(-6987);
    public static readonly ArgbColor3 NavajoWhite = new ArgbColor3(-8531);
    public static readonly ArgbColor3 Navy = new ArgbColor3(-16777088);
    public static readonly ArgbColor3 OldLace = new ArgbColor3(-133658);
    public static readonly ArgbColor3 Olive = new ArgbColor3(-8355840);
    public static readonly ArgbColor3 OliveDrab = new ArgbColor3(-9728477);
    public static readonly ArgbColor3 Orange = new ArgbColor3(-23296);
    public static readonly ArgbColor3 OrangeRed = new ArgbColor3(-47872);
    public static readonly ArgbColor3 Orchid = new ArgbColor3(-2461482);
    public static readonly ArgbColor3 PaleGoldenrod = new ArgbColor3(-1120086);
    public static readonly ArgbColor3 PaleGreen = new ArgbColor3(-6751336);
    public static readonly ArgbColor3 PaleTurquoise = new ArgbColor3(-5247250);
    public static readonly ArgbColor3 PaleVioletRed = new ArgbColor3(-2396013);
    public static readonly ArgbColor3 PapayaWhip = new ArgbColor3(-4139);
    public static readonly ArgbColor3 PeachPuff = new ArgbColor3(-9543);
    public static readonly ArgbColor3 Peru = new ArgbColor3(-3308225);
    public static readonly ArgbColor3 Pink = new ArgbColor3(-16181);
    public static readonly ArgbColor3 Plum = new ArgbColor3(-2252579);
    public static readonly ArgbColor3 PowderBlue = new ArgbColor3(-5185306);
    public static readonly ArgbColor3 Purple = new ArgbColor3(-8388480);
    public static readonly ArgbColor3 Red = new ArgbColor3(-65536);
    public static readonly ArgbColor3 RosyBrown = new ArgbColor3(-4419697);
    public static readonly ArgbColor3 RoyalBlue = new ArgbColor3(-12490271);
    public static readonly ArgbColor3 SaddleBrown = new ArgbColor3(-7650029);
    public static readonly ArgbColor3 Salmon = new ArgbColor3(-360334);
    public static readonly ArgbColor3 SandyBrown = new ArgbColor3(-744352);
    public static readonly ArgbColor3 SeaGreen = new ArgbColor3(-13726889);
    public static readonly ArgbColor3 SeaShell = new ArgbColor3(-2578);
    public static readonly ArgbColor3 Sienna = new ArgbColor3(-6270419);
    public static readonly ArgbColor3 Silver = new ArgbColor3(-4144960);
    public static readonly ArgbColor3 SkyBlue = new ArgbColor3(-7876885);
    public static readonly ArgbColor3 SlateBlue = new ArgbColor3(-9807155);
    public static readonly ArgbColor3 SlateGray = new ArgbColor3(-9404272);
    public static readonly ArgbColor3 Snow = new ArgbColor3(-1286);
    public static readonly ArgbColor3 SpringGreen = new ArgbColor3(-16711809);
    public static readonly ArgbColor3 SteelBlue = new ArgbColor3(-12156236);
    public static readonly ArgbColor3 Tan = new ArgbColor3(-2968436);
    public static readonly ArgbColor3 Teal = new ArgbColor3(-16744320);
    public static readonly ArgbColor3 Thistle = new ArgbColor3(-2572328);
    public static readonly ArgbColor3 Tomato = new ArgbColor3(-40121);
    public static readonly ArgbColor3 Turquoise = new ArgbColor3(-12525360);
    public static readonly ArgbColor3 Violet = new ArgbColor3(-1146130);
    public static readonly ArgbColor3 Wheat = new ArgbColor3(-663885);
    public static readonly ArgbColor3 White = new ArgbColor3(-1);
    public static readonly ArgbColor3 WhiteSmoke = new ArgbColor3(-657931);
    public static readonly ArgbColor3 Yellow = new ArgbColor3(-256);
    public static readonly ArgbColor3 YellowGreen = new ArgbColor3(-6632142);
    /// <summary>
    /// FallbackColor goes through the four-argument constructor, giving alpha 239, red 17, green 0
    /// and blue 0, packed like any other channel input.
    /// </summary>
    public static readonly ArgbColor3 FallbackColor = new ArgbColor3(239, 17, 0, 0);
    /// <summary>
    /// Transparent packs 16777215, so Alpha() reads 0 while red, green and blue each read 255. It
    /// is not Empty, because IsEmpty only matches a packed value of exactly 0.
    /// </summary>
    public static readonly ArgbColor3 Transparent = new ArgbColor3(16777215);
    /// <summary>
    /// Empty is the only named color for which IsEmpty() is true, and ToOpaque returns it
    /// unchanged.
    /// </summary>
    public static readonly ArgbColor3 Empty = new ArgbColor3(0);

    /// <summary>
    /// The single packed value holds the whole state; it is readonly, so a color never changes
    /// after construction.
    /// </summary>
    private readonly int argb;

    /// <summary>
    /// Stores the packed value as given, with no clamping or validation, since every int is a valid
    /// ARGB combination.
    /// </summary>
    public ArgbColor3(int argb)
    {
        this.argb = argb;
    }

    public ArgbColor3(int alpha, int red, int green, int blue)
    {
        // Each channel is clamped first, then masked and shifted: alpha to bits 24–31, red to
        // 16–23, green to 8–15 and blue to 0–7. For example, (300, -5, 128, 0) becomes alpha 255,
        // red 0, green 128 and blue 0.
        alpha = (Clamp(alpha) & 255) << 24;
        red = (Clamp(red) & 255) << 16;
        green = (Clamp(green) & 255) << 8;
        blue = Clamp(blue) & 255;
        // The four shifted fields occupy disjoint bits, so OR combines them without carries. An
        // alpha of 128 or more sets the sign bit and makes argb negative.
        argb = alpha | red | green | blue;
    }

    /// <summary>
    /// Conversion is delegated to SystemColorConverter, which receives this instance.
    /// </summary>
    public Color ToColor()
    {
        return SystemColorConverter.ToDrawingColor(this);
    }

    /// <summary>
    /// Returns the same instance when the packed value is 0. Otherwise it builds a new color from
    /// only the red, green and blue channels, so the current alpha byte is not passed on.
    /// </summary>
    public ArgbColor3 ToOpaque()
    {
        if (IsEmpty())
        {
            return this;
        }

        return new ArgbColor3(Red2(), Green2(), Blue2());
    }

    /// <summary>
    /// Weights red by 0.3, green by 0.59 and blue by 0.11, each channel scaled to 0–1, and ignores
    /// alpha. The weights sum to 1, so the result runs from 0 for black to about 1 for white; pure
    /// red (255, 0, 0) gives 0.3.
    /// </summary>
    public float GetLuminance()
    {
        float red = 0.3f * Red2() / 255f;
        float green = 0.59f * Green2() / 255f;
        float blue = 0.11f * Blue2() / 255f;
        return red + green + blue;
    }

    public static ArgbColor3 FromColor(Color color)
    {
        return SystemColorConverter.FromDrawingColor(color);
    }

    /// <summary>
    /// Goes through the three-argument constructor, the same path ToOpaque uses.
    /// </summary>
    public static ArgbColor3 FromRgb(int red, int green, int blue)
    {
        return new ArgbColor3(red, green, blue);
    }

    /// <summary>
    /// Same as calling the four-argument constructor, so out-of-range channels are clamped rather
    /// than rejected.
    /// </summary>
    public static ArgbColor3 FromArgb(int alpha, int red, int green, int blue)
    {
        return new ArgbColor3(alpha, red, green, blue);
    }

    /// <summary>
    /// Name parsing, including what an unknown name yields, is decided by
    /// SystemColorConverter.ParseColorName.
    /// </summary>
    public static ArgbColor3 FromName(string name)
    {
        return SystemColorConverter.ParseColorName(name);
    }

    /// <summary>
    /// The packed value is formatted by NumberFormatter.ToHexString and wrapped in a "DrColor
    /// [...]" label, which makes it useful for debugging output.
    /// </summary>
    public override string ToString()
    {
        string hex = NumberFormatter.ToHexString(argb);
        return string.Format("DrColor [{0}]", hex);
    }

    /// <summary>
    /// Values already in 0–255 pass through unchanged; for example, 256 becomes 255 and -1 becomes
    /// 0.
    /// </summary>
    private static int Clamp(int value)
    {
        if (value > 255)
        {
            value = 255;
        }
        else if (value < 0)
        {
            value = 0;
        }

        return value;
    }

    /// <summary>
    /// The &gt;&gt; binds tighter than &amp;, so this is (argb &gt;&gt; 24) &amp; 255. The shift on
    /// an int is arithmetic, so for a negative argb the upper bits fill with ones. The mask drops
    /// them, which is why White's -1 gives 255 here and not -1.
    /// </summary>
    public int Alpha()
    {
        return argb >> 24 & 255;
    }

    public int Red2()
    {
        return argb >> 16 & 255;
    }

    public int Green2()
    {
        return argb >> 8 & 255;
    }

    public int Blue2()
    {
        return argb & 255;
    }

    public bool IsEmpty()
    {
        return argb == 0;
    }

    public int ToArgb()
    {
        return argb;
    }

    /// <summary>
    /// True whenever red, green and blue are equal, whatever the alpha, so Empty, Transparent,
    /// Black and White all qualify.
    /// </summary>
    public bool IsGray()
    {
        if (Red2() != Green2())
        {
            return false;
        }

        return Green2() == Blue2();
    }

    /// <summary>
    /// Returns the packed value itself, so colors that Equals treats as equal always hash equally.
    /// </summary>
    public override int GetHashCode()
    {
        return argb;
    }

    /// <summary>
    /// Any null or non-ArgbColor3 argument yields false; otherwise the packed values are compared
    /// through IsEqual.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is ArgbColor3))
        {
            return false;
        }

        return IsEqual(this, (ArgbColor3)obj);
    }

    /// <summary>
    /// ReferenceEquals is used instead of == because == is overloaded to call this method and would
    /// recurse. Two nulls are equal and exactly one null is not; otherwise only the packed ints are
    /// compared.
    /// </summary>
    public static bool IsEqual(ArgbColor3 left, ArgbColor3 right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (ReferenceEquals(left, null))
        {
            return false;
        }

        if (ReferenceEquals(right, null))
        {
            return false;
        }

        return left.argb == right.argb;
    }

    /// <summary>
    /// Both operators route through IsEqual, so comparing a color against null returns a result
    /// instead of throwing.
    /// </summary>
    public static bool operator ==(ArgbColor3 left, ArgbColor3 right)
    {
        return IsEqual(left, right);
    }

    public static bool operator !=(ArgbColor3 left, ArgbColor3 right)
    {
        return !IsEqual(left, right);
    }
}
