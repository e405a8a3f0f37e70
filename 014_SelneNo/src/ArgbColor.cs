using System;
using System.Drawing;
using Newtonsoft.Json;

/// <summary>
/// Represents an ARGB (alpha, red, green, blue) color.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class ArgbColor
{
    #region Named Colors

    /// <summary>
    /// Each value is a packed 0xAARRGGBB in a signed int. Alpha 255 sets the sign bit, so opaque
    /// colors are negative. For example, -16777216 is 0xFF000000 (opaque black) and -1 is
    /// 0xFFFFFFFF (white).
    /// </summary>
    public static readonly ArgbColor AliceBlue = new(-984833);
    public static readonly ArgbColor AntiqueWhite = new(-332841);
    public static readonly ArgbColor Aqua = new(-16711681);
    public static readonly ArgbColor Aquamarine = new(-8388652);
    public static readonly ArgbColor Azure = new(-983041);
    public static readonly ArgbColor Beige = new(-657956);
    public static readonly ArgbColor Bisque = new(-6972);
    public static readonly ArgbColor Black = new(-16777216);
    public static readonly ArgbColor BlanchedAlmond = new(-5171);
    public static readonly ArgbColor Blue = new(-16776961);
    public static readonly ArgbColor BlueViolet = new(-7722014);
    public static readonly ArgbColor Brown = new(-5952982);
    public static readonly ArgbColor BurlyWood = new(-2180985);
    public static readonly ArgbColor CadetBlue = new(-10510688);
    public static readonly ArgbColor Chartreuse = new(-8388864);
    public static readonly ArgbColor Chocolate = new(-2987746);
    public static readonly ArgbColor Coral = new(-32944);
    public static readonly ArgbColor CornflowerBlue = new(-10185235);
    public static readonly ArgbColor Cornsilk = new(-1828);
    public static readonly ArgbColor Crimson = new(-2354116);
    /// <summary>
    /// Same value as Aqua, so the two compare equal and share a hash code.
    /// </summary>
    public static readonly ArgbColor Cyan = new(-16711681);
    public static readonly ArgbColor DarkBlue = new(-16777077);
    public static readonly ArgbColor DarkCyan = new(-16741493);
    public static readonly ArgbColor DarkGoldenrod = new(-4684277);
    public static readonly ArgbColor DarkGray = new(-5658199);
    public static readonly ArgbColor DarkGreen = new(-16751616);
    public static readonly ArgbColor DarkKhaki = new(-4343957);
    public static readonly ArgbColor DarkMagenta = new(-7667573);
    public static readonly ArgbColor DarkOliveGreen = new(-11179217);
    public static readonly ArgbColor DarkOrange = new(-29696);
    public static readonly ArgbColor DarkOrchid = new(-6737204);
    public static readonly ArgbColor DarkRed = new(-7667712);
    public static readonly ArgbColor DarkSalmon = new(-1468806);
    public static readonly ArgbColor DarkSeaGreen = new(-7357301);
    public static readonly ArgbColor DarkSlateBlue = new(-12042869);
    public static readonly ArgbColor DarkSlateGray = new(-13676721);
    public static readonly ArgbColor DarkTurquoise = new(-16724271);
    public static readonly ArgbColor DarkViolet = new(-7077677);
    public static readonly ArgbColor DeepPink = new(-60269);
    public static readonly ArgbColor DeepSkyBlue = new(-16728065);
    public static readonly ArgbColor DimGray = new(-9868951);
    public static readonly ArgbColor DodgerBlue = new(-14774017);
    public static readonly ArgbColor Firebrick = new(-5103070);
    public static readonly ArgbColor FloralWhite = new(-1296);
    public static readonly ArgbColor ForestGreen = new(-14513374);
    public static readonly ArgbColor Magenta = new(-65281);
    public static readonly ArgbColor Gainsboro = new(-2302756);
    public static readonly ArgbColor GhostWhite = new(-460545);
    public static readonly ArgbColor Gold = new(-10496);
    public static readonly ArgbColor Gray = new(-8355712);
    public static readonly ArgbColor Green = new(-16744448);
    public static readonly ArgbColor GreenYellow = new(-5374161);
    public static readonly ArgbColor Goldenrod = new(-2448096);
    public static readonly ArgbColor Honeydew = new(-983056);
    public static readonly ArgbColor HotPink = new(-38476);
    public static readonly ArgbColor IndianRed = new(-3318692);
    public static readonly ArgbColor Indigo = new(-11861886);
    public static readonly ArgbColor Ivory = new(-16);
    public static readonly ArgbColor Khaki = new(-989556);
    public static readonly ArgbColor Lavender = new(-1644806);
    public static readonly ArgbColor LavenderBlush = new(-3851);
    public static readonly ArgbColor LawnGreen = new(-8586240);
    public static readonly ArgbColor LemonChiffon = new(-1331);
    public static readonly ArgbColor LightBlue = new(-5383962);
    public static readonly ArgbColor LightCoral = new(-1015680);
    public static readonly ArgbColor LightCyan = new(-2031617);
    public static readonly ArgbColor LightGoldenrodYellow = new(-329006);
    public static readonly ArgbColor LightGray = new(-2894893);
    public static readonly ArgbColor LightGreen = new(-7278960);
    public static readonly ArgbColor LightPink = new(-18751);
    public static readonly ArgbColor LightSalmon = new(-24454);
    public static readonly ArgbColor LightSeaGreen = new(-14634326);
    public static readonly ArgbColor LightSkyBlue = new(-7876870);
    public static readonly ArgbColor LightSlateGray = new(-8943463);
    public static readonly ArgbColor LightSteelBlue = new(-5192482);
    public static readonly ArgbColor LightYellow = new(-32);
    public static readonly ArgbColor Lime = new(-16711936);
    public static readonly ArgbColor LimeGreen = new(-13447886);
    public static readonly ArgbColor Linen = new(-331546);
    /// <summary>
    /// Same value as Magenta, so the two compare equal.
    /// </summary>
    public static readonly ArgbColor Fuchsia = new(-65281);
    public static readonly ArgbColor Maroon = new(-8388608);
    public static readonly ArgbColor MediumAquamarine = new(-10039894);
    public static readonly ArgbColor MediumBlue = new(-16777011);
    public static readonly ArgbColor MediumOrchid = new(-4565549);
    public static readonly ArgbColor MediumPurple = new(-7114533);
    public static readonly ArgbColor MediumSeaGreen = new(-12799119);
    public static readonly ArgbColor MediumSlateBlue = new(-8689426);
    public static readonly ArgbColor MediumSpringGreen = new(-16713062);
    public static readonly ArgbColor MediumTurquoise = new(-12004916);
    public static readonly ArgbColor MediumVioletRed = new(-3730043);
    public static readonly ArgbColor MidnightBlue = new(-15132304);
    public static readonly ArgbColor MintCream = new(-655366);
    public static readonly ArgbColor MistyRose = new(-6943);
    public static readonly ArgbColor Moccasin = new(-6987);
    public static readonly ArgbColor NavajoWhite = new(-8531);
    public static readonly ArgbColor Navy = new(-16777088);
    public static readonly ArgbColor OldLace = new(-133658);
    public static readonly ArgbColor Olive = new(-8355840);
    public static readonly ArgbColor OliveDrab = new(-9728477);
    public static readonly ArgbColor Orange = new(-23296);
    public static readonly ArgbColor OrangeRed = new(-47872);
    public static readonly ArgbColor Orchid = new(-2461482);
    public static readonly ArgbColor PaleGoldenrod = new(-1120086);
    public static readonly ArgbColor PaleGreen = new(-6751336);
    public static readonly ArgbColor PaleTurquoise = new(-5247250);
    public static readonly ArgbColor PaleVioletRed = new(-2396013);
    public static readonly ArgbColor PapayaWhip = new(-4139);
    public static readonly ArgbColor PeachPuff = new(-9543);
    public static readonly ArgbColor Peru = new(-3308225);
    public static readonly ArgbColor Pink = new(-16181);
    public static readonly ArgbColor Plum = new(-2252579);
    public static readonly ArgbColor PowderBlue = new(-5185306);
    public static readonly ArgbColor Purple = new(-8388480);
    public static readonly ArgbColor Red = new(-65536);
    public static readonly ArgbColor RosyBrown = new(-4419697);
    public static readonly ArgbColor RoyalBlue = new(-12490271);
    public static readonly ArgbColor SaddleBrown = new(-7650029);
    public static readonly ArgbColor Salmon = new(-360334);
    public static readonly ArgbColor SandyBrown = new(-744352);
    public static readonly ArgbColor SeaGreen = new(-13726889);
    public static readonly ArgbColor SeaShell = new(-2578);
    public static readonly ArgbColor Sienna = new(-6270419);
    public static readonly ArgbColor Silver = new(-4144960);
    public static readonly ArgbColor SkyBlue = new(-7876885);
    public static readonly ArgbColor SlateBlue = new(-9807155);
    public static readonly ArgbColor SlateGray = new(-9404272);
    public static readonly ArgbColor Snow = new(-1286);
    public static readonly ArgbColor SpringGreen = new(-16711809);
    public static readonly ArgbColor SteelBlue = new(-12156236);
    public static readonly ArgbColor Tan = new(-2968436);
    public static readonly ArgbColor Teal = new(-16744320);
    public static readonly ArgbColor Thistle = new(-2572328);
    public static readonly ArgbColor Tomato = new(-40121);
    public static readonly ArgbColor Turquoise = new(-12525360);
    public static readonly ArgbColor Violet = new(-1146130);
    public static readonly ArgbColor Wheat = new(-663885);
    public static readonly ArgbColor White = new(-1);
    public static readonly ArgbColor WhiteSmoke = new(-657931);
    public static readonly ArgbColor Yellow = new(-256);
    public static readonly ArgbColor YellowGreen = new(-6632142);
    /// <summary>
    /// 16777215 is 0x00FFFFFF: white channels with alpha 0. It is not equal to Transparent, and
    /// IsEmpty returns false for it.
    /// </summary>
    public static readonly ArgbColor WhiteNoAlpha = new(16777215);
    /// <summary>
    /// The only named color whose value is 0, and so the only one for which IsEmpty returns true.
    /// </summary>
    public static readonly ArgbColor Transparent = new(0);

    #endregion

    /// <summary>
    /// The packed 32-bit ARGB value.
    /// </summary>
    [JsonProperty]
    private readonly int argb;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArgbColor"/> class.
    /// </summary>
    /// <param name="argb">The argb value.</param>
    [JsonConstructor]
    public ArgbColor(int argb)
    {
        // Stored as given and never changed afterwards, so the hash code of an instance stays the
        // same for its lifetime.
        this.argb = argb;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArgbColor"/> class.
    /// </summary>
    /// <param name="a">The alpha channel</param>
    /// <param name="r">The red channel</param>
    /// <param name="g">The green channel</param>
    /// <param name="b">The blue channel</param>
    public ArgbColor(int a, int r, int g, int b)
    {
        // Each channel is masked to its low 8 bits before shifting, so out-of-range input wraps
        // instead of spilling into the next channel. For example, 256 becomes 0 and -1 becomes
        // 255.
        a = (a & 0xff) << 24;
        r = (r & 0xff) << 16;
        g = (g & 0xff) << 8;
        b &= 0xff;

        // For example, (255, 255, 0, 0) packs to 0xFFFF0000, which is -65536, the same value as
        // Red.
        argb = a | r | g | b;
    }

    #region Conversions

    /// <summary>
    /// Converts this color to a system color.
    /// </summary>
    public Color ToDrawingColor()
    {
        return ColorConversion.ToColor(this);
    }

    /// <summary>
    /// Creates a color from a system color.
    /// </summary>
    public static ArgbColor FromDrawingColor(Color color)
    {
        return ColorConversion.ToArgbValue(color);
    }

    /// <summary>
    /// Creates a color from red, green and blue channels.
    /// </summary>
    public static ArgbColor FromRgb(int r, int g, int b)
    {
        return new ArgbColor(r, g, b);
    }

    /// <summary>
    /// Creates a color from alpha, red, green and blue channels.
    /// </summary>
    public static ArgbColor FromArgb(int a, int r, int g, int b)
    {
        return new ArgbColor(a, r, g, b);
    }

    /// <summary>
    /// Blends the foreground color over the background color using the foreground alpha.
    /// </summary>
    /// <returns>An opaque blended color.</returns>
    public static ArgbColor Blend(ArgbColor foreground, ArgbColor background)
    {
        // Maps foreground alpha from 0..255 to 0..1. Background alpha is ignored.
        double alpha = foreground.GetAlpha() / 255d;
        double inverse = 1d - alpha;
        // Each result is a weighted mix of two values in 0..255, so it stays in 0..255. For
        // example, foreground red 255 with alpha 128 over background red 0 gives 255 * 0.50196 =
        // 128.0, which becomes 128. Math.Round uses round-half-to-even, so 126.5 becomes 126.
        int red = (int)Math.Round(foreground.GetRed() * alpha + background.GetRed() * inverse);
        int green = (int)Math.Round(foreground.GetGreen() * alpha + background.GetGreen() * inverse);
        int blue = (int)Math.Round(foreground.GetBlue() * alpha + background.GetBlue() * inverse);
        // The result is always fully opaque, whatever the input alphas.
        return new ArgbColor(255, red, green, blue);
    }

    #endregion

    #region Public accessors

    /// <summary>
    /// Returns a string that represents this color.
    /// </summary>
    public override string ToString()
    {
        string fmt = StringDecoder.DecodeString(312606889);

        return string.Format(fmt, ValueConverter2.FormatIntPatternK(argb));
    }

    /// <summary>
    /// Gets the alpha channel
    /// </summary>
    public int GetAlpha() => ((argb >> 24) & 0xff);

    /// <summary>
    /// Gets the red channel
    /// </summary>
    public int GetRed() => ((argb >> 16) & 0xff);

    /// <summary>
    /// Gets the green channel
    /// </summary>
    public int GetGreen() => ((argb >> 8) & 0xff);

    /// <summary>
    /// Gets the blue channel
    /// </summary>
    public int GetBlue() => (argb & 0xff);

    /// <summary>
    /// Determines whether this instance is empty.
    /// </summary>
    /// <returns>True if empty: otherwise false</returns>
    public bool IsEmpty() => argb == 0;

    /// <summary>
    /// Gets the 32-bit ARGB value of this color.
    /// </summary>
    public int ToArgb()
    {
        // Returns the raw signed packed value. Opaque colors come back negative.
        return argb;
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    public override int GetHashCode() => argb;

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // The pattern match is false for null and for other types, so Equals returns false for
        // both.
        if (!(obj is ArgbColor color))
            return false;

        return AreEqual(this, color);
    }

    /// <summary>
    /// Determines whether the specified colors are equal.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    ///   <c>true</c> if the specified colors are equal; otherwise, <c>false</c>.
    /// </returns>
    public static bool AreEqual(ArgbColor left, ArgbColor right)
    {
        // If both are null, or both are same instance, return true.
        if (ReferenceEquals(left, right))
            return true;

        // If one is null, but not both, return false.
        if (((object)left == null) || ((object)right == null))
            return false;

        // Equality compares the packed value only, which matches GetHashCode returning argb. Two
        // colors with alpha 0 but different RGB channels are not equal.
        return left.argb == right.argb;
    }
    #endregion

    #region Operators

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    public static bool operator ==(ArgbColor left, ArgbColor right) => AreEqual(left, right);

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    public static bool operator !=(ArgbColor left, ArgbColor right) => !AreEqual(left, right);
    #endregion
}
