/*
 * Holds a color as one packed 32-bit ARGB integer (alpha in the top byte, then red, green, blue),
 * plus an optional name, a KnownColor2 value and a flag that tells an empty color apart from a set
 * one. Colors come from the named factory methods, FromKnownColor and FromName (both backed by
 * NamedColors), or from raw ARGB or range-checked components. The channel accessors, the equality
 * members and the hue, saturation and brightness methods all read that one integer; the last three
 * go through GetExtents, which scales channels to 0..1. CMYK output has three routes: an integer
 * formula in ToCmykArray, CmykColor.FromArgb in ToCmyk, and a ColorTransform built from two
 * profile streams.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Immutable value type; default(Color2) has isSet false, value 0, a null name and knownColor 0,
/// and that is exactly what Empty returns.
/// </summary>
[Serializable]
internal struct Color2
{
    /// <summary>
    /// All-zero instance shared by Empty, so every empty color compares equal to it through ==.
    /// </summary>
    private static readonly Color2 EmptyColor = default(Color2);
    /// <summary>
    /// Packed ARGB; for example alpha 255, red 1, green 2, blue 3 is stored as 0xFF010203, which is
    /// negative as an int.
    /// </summary>
    private readonly int value;
    /// <summary>
    /// Zero when the color did not come from a KnownColor2 value, which makes IsNamedColor return
    /// false.
    /// </summary>
    private readonly KnownColor2 knownColor;
    /// <summary>
    /// Null for colors built from ARGB values; GetDisplayName and ToString fall back to numeric
    /// output in that case.
    /// </summary>
    private readonly string name;
    /// <summary>
    /// Separates a set color whose ARGB is 0 from the empty color; == and GetHashCode both take it
    /// into account.
    /// </summary>
    private readonly bool isSet;

    /// <summary>
    /// Takes both the ARGB value and the name from the NamedColors tables, so named colors carry
    /// their enum value and a non-null name.
    /// </summary>
    private Color2(KnownColor2 color)
    {
        value = NamedColors.GetArgb(color);
        name = NamedColors.GetName(color);
        knownColor = color;
        isSet = true;
    }

    /// <summary>
    /// Used for ARGB-built colors (null name) and for unmatched FromName input (the given name with
    /// ARGB 0); knownColor stays 0 in both cases.
    /// </summary>
    private Color2(int argb, string colorName)
    {
        value = argb;
        name = colorName;
        knownColor = default(KnownColor2);
        isSet = true;
    }

    /// <summary>
    /// Packs the bytes through MakeArgb, sets isSet to the opposite of isEmpty, and finds
    /// knownColor by a case-insensitive match of colorName against the enum names.
    /// </summary>
    [ConstructorMarker]
    private Color2(byte red, byte green, byte blue, byte alpha, string colorName, bool isKnown, bool isEmpty, bool isSystem)
    {
        value = MakeArgb(alpha, red, green, blue);
        name = colorName;
        isSet = !isEmpty;
        // Any exception during the lookup, as well as finding no match, leaves knownColor at its
        // default of 0.
        try {
            foreach (string knownName in Enum.GetNames(typeof(KnownColor2))) {
                if (string.Compare(knownName, colorName, true) == 0) {
                    knownColor = (KnownColor2)Enum.Parse(typeof(KnownColor2), knownName);
                    // The return leaves the scan at the first match; all fields are assigned by
                    // this point.
                    return;
                }
            }
            knownColor = default(KnownColor2);
        } catch {
            knownColor = default(KnownColor2);
        }
    }

    public static Color2 Empty()
    {
        return EmptyColor;
    }

    /// <summary>
    /// Each factory builds a new instance through the KnownColor2 constructor, so its ARGB value
    /// and name come from NamedColors.
    /// </summary>
    public static Color2 Transparent() { return new Color2(KnownColor2.Transparent); }
    public static Color2 AliceBlue() { return new Color2(KnownColor2.AliceBlue); }
    public static Color2 AntiqueWhite() { return new Color2(KnownColor2.AntiqueWhite); }
    public static Color2 Aqua() { return new Color2(KnownColor2.Aqua); }
    public static Color2 Aquamarine() { return new Color2(KnownColor2.Aquamarine); }
    public static Color2 Azure() { return new Color2(KnownColor2.Azure); }
    public static Color2 Beige() { return new Color2(KnownColor2.Beige); }
    public static Color2 Bisque() { return new Color2(KnownColor2.Bisque); }
    public static Color2 Black() { return new Color2(KnownColor2.Black); }
    public static Color2 BlanchedAlmond() { return new Color2(KnownColor2.BlanchedAlmond); }
    public static Color2 Blue() { return new Color2(KnownColor2.Blue); }
    public static Color2 BlueViolet() { return new Color2(KnownColor2.BlueViolet); }
    public static Color2 Brown() { return new Color2(KnownColor2.Brown); }
    public static Color2 BurlyWood() { return new Color2(KnownColor2.BurlyWood); }
    public static Color2 CadetBlue() { return new Color2(KnownColor2.CadetBlue); }
    public static Color2 Chartreuse() { return new Color2(KnownColor2.Chartreuse); }
    public static Color2 Chocolate() { return new Color2(KnownColor2.Chocolate); }
    public static Color2 Coral() { return new Color2(KnownColor2.Coral); }
    public static Color2 CornflowerBlue() { return new Color2(KnownColor2.CornflowerBlue); }
    public static Color2 Cornsilk() { return new Color2(KnownColor2.Cornsilk); }
    public static Color2 Crimson() { return new Color2(KnownColor2.Crimson); }
    public static Color2 Cyan() { return new Color2(KnownColor2.Cyan); }
    public static Color2 DarkBlue() { return new Color2(KnownColor2.DarkBlue); }
    public static Color2 DarkCyan() { return new Color2(KnownColor2.DarkCyan); }
    public static Color2 DarkGoldenrod() { return new Color2(KnownColor2.DarkGoldenrod); }
    public static Color2 DarkGray() { return new Color2(KnownColor2.DarkGray); }
    public static Color2 DarkGreen() { return new Color2(KnownColor2.DarkGreen); }
    public static Color2 DarkKhaki() { return new Color2(KnownColor2.DarkKhaki); }
    public static Color2 DarkMagenta() { return new Color2(KnownColor2.DarkMagenta); }
    public static Color2 DarkOliveGreen() { return new Color2(KnownColor2.DarkOliveGreen); }
    public static Color2 DarkOrange() { return new Color2(KnownColor2.DarkOrange); }
    public static Color2 DarkOrchid() { return new Color2(KnownColor2.DarkOrchid); }
    public static Color2 DarkRed() { return new Color2(KnownColor2.DarkRed); }
    public static Color2 DarkSalmon() { return new Color2(KnownColor2.DarkSalmon); }
    public static Color2 DarkSeaGreen() { return new Color2(KnownColor2.DarkSeaGreen); }
    public static Color2 DarkSlateBlue() { return new Color2(KnownColor2.DarkSlateBlue); }
    public static Color2 DarkSlateGray() { return new Color2(KnownColor2.DarkSlateGray); }
    public static Color2 DarkTurquoise() { return new Color2(KnownColor2.DarkTurquoise); }
    public static Color2 DarkViolet() { return new Color2(KnownColor2.DarkViolet); }
    public static Color2 DeepPink() { return new Color2(KnownColor2.DeepPink); }
    public static Color2 DeepSkyBlue() { return new Color2(KnownColor2.DeepSkyBlue); }
    public static Color2 DimGray() { return new Color2(KnownColor2.DimGray); }
    public static Color2 DodgerBlue() { return new Color2(KnownColor2.DodgerBlue); }
    public static Color2 Firebrick() { return new Color2(KnownColor2.Firebrick); }
    public static Color2 FloralWhite() { return new Color2(KnownColor2.FloralWhite); }
    public static Color2 ForestGreen() { return new Color2(KnownColor2.ForestGreen); }
    public static Color2 Fuchsia() { return new Color2(KnownColor2.Fuchsia); }
    public static Color2 Gainsboro() { return new Color2(KnownColor2.Gainsboro); }
    public static Color2 GhostWhite() { return new Color2(KnownColor2.GhostWhite); }
    public static Color2 Gold() { return new Color2(KnownColor2.Gold); }
    public static Color2 Goldenrod() { return new Color2(KnownColor2.Goldenrod); }
    public static Color2 Gray() { return new Color2(KnownColor2.Gray); }
    public static Color2 Green() { return new Color2(KnownColor2.Green); }
    public static Color2 GreenYellow() { return new Color2(KnownColor2.GreenYellow); }
    public static Color2 Honeydew() { return new Color2(KnownColor2.Honeydew); }
    public static Color2 HotPink() { return new Color2(KnownColor2.HotPink); }
    public static Color2 IndianRed() { return new Color2(KnownColor2.IndianRed); }
    public static Color2 Indigo() { return new Color2(KnownColor2.Indigo); }
    public static Color2 Ivory() { return new Color2(KnownColor2.Ivory); }
    public static Color2 Khaki() { return new Color2(KnownColor2.Khaki); }
    public static Color2 Lavender() { return new Color2(KnownColor2.Lavender); }
    public static Color2 LavenderBlush() { return new Color2(KnownColor2.LavenderBlush); }
    public static Color2 LawnGreen() { return new Color2(KnownColor2.LawnGreen); }
    public static Color2 LemonChiffon() { return new Color2(KnownColor2.LemonChiffon); }
    public static Color2 LightBlue() { return new Color2(KnownColor2.LightBlue); }
    public static Color2 LightCoral() { return new Color2(KnownColor2.LightCoral); }
    public static Color2 LightCyan() { return new Color2(KnownColor2.LightCyan); }
    public static Color2 LightGoldenrodYellow() { return new Color2(KnownColor2.LightGoldenrodYellow); }
    public static Color2 LightGreen() { return new Color2(KnownColor2.LightGreen); }
    public static Color2 LightGray() { return new Color2(KnownColor2.LightGray); }
    public static Color2 LightPink() { return new Color2(KnownColor2.LightPink); }
    public static Color2 LightSalmon() { return new Color2(KnownColor2.LightSalmon); }
    public static Color2 LightSeaGreen() { return new Color2(KnownColor2.LightSeaGreen); }
    public static Color2 LightSkyBlue() { return new Color2(KnownColor2.LightSkyBlue); }
    public static Color2 LightSlateGray() { return new Color2(KnownColor2.LightSlateGray); }
    public static Color2 LightSteelBlue() { return new Color2(KnownColor2.LightSteelBlue); }
    public static Color2 LightYellow() { return new Color2(KnownColor2.LightYellow); }
    public static Color2 Lime() { return new Color2(KnownColor2.Lime); }
    public static Color2 LimeGreen() { return new Color2(KnownColor2.LimeGreen); }
    public static Color2 Linen() { return new Color2(KnownColor2.Linen); }
    public static Color2 Magenta() { return new Color2(KnownColor2.Magenta); }
    public static Color2 Maroon() { return new Color2(KnownColor2.Maroon); }
    public static Color2 MediumAquamarine() { return new Color2(KnownColor2.MediumAquamarine); }
    public static Color2 MediumBlue() { return new Color2(KnownColor2.MediumBlue); }
    public static Color2 MediumOrchid() { return new Color2(KnownColor2.MediumOrchid); }
    public static Color2 MediumPurple() { return new Color2(KnownColor2.MediumPurple); }
    public static Color2 MediumSeaGreen() { return new Color2(KnownColor2.MediumSeaGreen); }
    public static Color2 MediumSlateBlue() { return new Color2(KnownColor2.MediumSlateBlue); }
    public static Color2 MediumSpringGreen() { return new Color2(KnownColor2.MediumSpringGreen); }
    public static Color2 MediumTurquoise() { return new Color2(KnownColor2.MediumTurquoise); }
    public static Color2 MediumVioletRed() { return new Color2(KnownColor2.MediumVioletRed); }
    public static Color2 MidnightBlue() { return new Color2(KnownColor2.MidnightBlue); }
    public static Color2 MintCream() { return new Color2(KnownColor2.MintCream); }
    public static Color2 MistyRose() { return new Color2(KnownColor2.MistyRose); }
    public static Color2 Moccasin() { return new Color2(KnownColor2.Moccasin); }
    public static Color2 NavajoWhite() { return new Color2(KnownColor2.NavajoWhite); }
    public static Color2 Navy() { return new Color2(KnownColor2.Navy); }
    public static Color2 OldLace() { return new Color2(KnownColor2.OldLace); }
    public static Color2 Olive() { return new Color2(KnownColor2.Olive); }
    public static Color2 OliveDrab() { return new Color2(KnownColor2.OliveDrab); }
    public static Color2 Orange() { return new Color2(KnownColor2.Orange); }
    public static Color2 OrangeRed() { return new Color2(KnownColor2.OrangeRed); }
    public static Color2 Orchid() { return new Color2(KnownColor2.Orchid); }
    public static Color2 PaleGoldenrod() { return new Color2(KnownColor2.PaleGoldenrod); }
    public static Color2 PaleGreen() { return new Color2(KnownColor2.PaleGreen); }
    public static Color2 PaleTurquoise() { return new Color2(KnownColor2.PaleTurquoise); }
    public static Color2 PaleVioletRed() { return new Color2(KnownColor2.PaleVioletRed); }
    public static Color2 PapayaWhip() { return new Color2(KnownColor2.PapayaWhip); }
    public static Color2 PeachPuff() { return new Color2(KnownColor2.PeachPuff); }
    public static Color2 Peru() { return new Color2(KnownColor2.Peru); }
    public static Color2 Pink() { return new Color2(KnownColor2.Pink); }
    public static Color2 Plum() { return new Color2(KnownColor2.Plum); }
    public static Color2 PowderBlue() { return new Color2(KnownColor2.PowderBlue); }
    public static Color2 Purple() { return new Color2(KnownColor2.Purple); }
    public static Color2 Red() { return new Color2(KnownColor2.Red); }
    public static Color2 RosyBrown() { return new Color2(KnownColor2.RosyBrown); }
    public static Color2 RoyalBlue() { return new Color2(KnownColor2.RoyalBlue); }
    public static Color2 SaddleBrown() { return new Color2(KnownColor2.SaddleBrown); }
    public static Color2 Salmon() { return new Color2(KnownColor2.Salmon); }
    public static Color2 SandyBrown() { return new Color2(KnownColor2.SandyBrown); }
    public static Color2 SeaGreen() { return new Color2(KnownColor2.SeaGreen); }
    public static Color2 SeaShell() { return new Color2(KnownColor2.SeaShell); }
    public static Color2 Sienna() { return new Color2(KnownColor2.Sienna); }
    public static Color2 Silver() { return new Color2(KnownColor2.Silver); }
    public static Color2 SkyBlue() { return new Color2(KnownColor2.SkyBlue); }
    public static Color2 SlateBlue() { return new Color2(KnownColor2.SlateBlue); }
    public static Color2 SlateGray() { return new Color2(KnownColor2.SlateGray); }
    public static Color2 Snow() { return new Color2(KnownColor2.Snow); }
    public static Color2 SpringGreen() { return new Color2(KnownColor2.SpringGreen); }
    public static Color2 SteelBlue() { return new Color2(KnownColor2.SteelBlue); }
    public static Color2 Tan() { return new Color2(KnownColor2.Tan); }
    public static Color2 Teal() { return new Color2(KnownColor2.Teal); }
    public static Color2 Thistle() { return new Color2(KnownColor2.Thistle); }
    public static Color2 Tomato() { return new Color2(KnownColor2.Tomato); }
    public static Color2 Turquoise() { return new Color2(KnownColor2.Turquoise); }
    public static Color2 Violet() { return new Color2(KnownColor2.Violet); }
    public static Color2 Wheat() { return new Color2(KnownColor2.Wheat); }
    public static Color2 White() { return new Color2(KnownColor2.White); }
    public static Color2 WhiteSmoke() { return new Color2(KnownColor2.WhiteSmoke); }
    public static Color2 Yellow() { return new Color2(KnownColor2.Yellow); }
    public static Color2 YellowGreen() { return new Color2(KnownColor2.YellowGreen); }

    /// <summary>
    /// The cast to byte keeps only the low 8 bits after shifting, so the sign bits of a negative
    /// packed value do not leak into the result.
    /// </summary>
    public byte R2()
    {
        return (byte)(value >> 16);
    }

    public byte G2()
    {
        return (byte)(value >> 8);
    }

    public byte B2()
    {
        return (byte)value;
    }

    /// <summary>
    /// Alpha sits in the top byte; for 0xFF010203 the arithmetic shift gives -1, and the cast turns
    /// that into 255.
    /// </summary>
    public byte A2()
    {
        return (byte)(value >> 24);
    }

    /// <summary>
    /// True only for colors made from a KnownColor2 whose enum value is above zero; FromName input
    /// that matched no enum name stays false.
    /// </summary>
    public bool IsNamedColor()
    {
        return (int)knownColor > 0;
    }

    public bool IsEmpty()
    {
        return !isSet;
    }

    public bool HasName()
    {
        return name != null;
    }

    public string GetDisplayName()
    {
        if (name == null) {
            // No name exists, so the packed integer is formatted with a format string fetched from
            // ResourceCache under the current culture.
            return value.ToString(ResourceCache.Lookup(596690100), CultureInfo.CurrentCulture);
        }
        return name;
    }

    /// <summary>
    /// Only isSet and the packed value are compared; names and knownColor are not, so a named color
    /// and FromArgb with the same ARGB are equal.
    /// </summary>
    public static bool operator ==(Color2 left, Color2 right)
    {
        return left.isSet == right.isSet && left.value == right.value;
    }

    public static bool operator !=(Color2 left, Color2 right)
    {
        return !(left == right);
    }

    public static Color2 FromArgb(int argb)
    {
        return new Color2(argb, null);
    }

    /// <summary>
    /// Every component is validated before packing, because MakeArgb does no masking; a red of 256
    /// shifted left by 16 would spill into the alpha byte.
    /// </summary>
    public static Color2 FromArgbWithAlpha(int alpha, int red, int green, int blue)
    {
        CheckByte(alpha, ResourceCache.Lookup(596753933));
        CheckByte(red, ResourceCache.Lookup(596719431));
        CheckByte(green, ResourceCache.Lookup(596719437));
        CheckByte(blue, ResourceCache.Lookup(596719281));
        return new Color2(MakeArgb(alpha, red, green, blue), null);
    }

    /// <summary>
    /// Keeps the low 24 bits of baseColor and replaces the top byte; alpha 128 on 0xFFFF0000 gives
    /// 0x80FF0000. The result has no name or known color.
    /// </summary>
    public static Color2 FromAlphaAndColor(int alpha, Color2 baseColor)
    {
        CheckByte(alpha, ResourceCache.Lookup(596753933));
        return FromArgb(baseColor.value & 0xFFFFFF | (alpha & 0xFF) << 24);
    }

    /// <summary>
    /// Opaque shortcut; it fixes alpha at 255 and still range-checks the three channels.
    /// </summary>
    public static Color2 FromRgb(int red, int green, int blue)
    {
        return FromArgbWithAlpha(255, red, green, blue);
    }

    public static Color2 FromKnownColor(KnownColor2 color)
    {
        return new Color2(color);
    }

    /// <summary>
    /// Scans the enum names case-insensitively, so "aliceblue" resolves to KnownColor2.AliceBlue.
    /// Unmatched text gives a set color with ARGB 0 that keeps the given name.
    /// </summary>
    public static Color2 FromName(string colorName)
    {
        if (colorName == null) {
            throw new ArgumentNullException(ResourceCache.Lookup(596719268));
        }
        foreach (string knownName in Enum.GetNames(typeof(KnownColor2))) {
            if (string.Compare(knownName, colorName, true) == 0) {
                return new Color2((KnownColor2)Enum.Parse(typeof(KnownColor2), knownName));
            }
        }
        return new Color2(0, colorName);
    }

    /// <summary>
    /// Integer RGB-to-CMYK on a 0..255 scale that ignores alpha, with integer division truncating
    /// each result. For (255,0,0): black = min(255,255,0) = 0, cyan 0, magenta 255, yellow 255.
    /// </summary>
    public static CmykColor[] ToCmykArray(Color2[] colors)
    {
        CmykColor[] result = new CmykColor[colors.Length];
        for (int i = 0; i < colors.Length; i++) {
            int blue = colors[i].B2();
            int green = colors[i].G2();
            int red = colors[i].R2();
            int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
            // Pure black (0,0,0) gives black 255, which would make the divisor 255 - black zero,
            // so that case goes to the else branch.
            if (black < 255) {
                // For mid gray (128,128,128): black 127, and cyan = 255*(255-128-127)/128 = 0, so
                // grays come out as black ink only.
                int cyan = 255 * (255 - red - black) / (255 - black);
                int magenta = 255 * (255 - green - black) / (255 - black);
                int yellow = 255 * (255 - blue - black) / (255 - black);
                result[i] = CmykColor.FromCmyk(cyan, magenta, yellow, black);
            } else {
                result[i] = CmykColor.FromCmyk(0, 0, 0, black);
            }
        }
        return result;
    }

    public static CmykColor ToCmyk(Color2 color)
    {
        return CmykColor.FromArgb(color.ToArgb());
    }

    /// <summary>
    /// Passes the stream from the alternate profile as the RGB profile and the stream from the
    /// default profile as the CMYK profile.
    /// </summary>
    public static CmykColor ToCmykWithProfiles(Color2 color)
    {
        return ToCmykWithStreams(color, ColorProfileResources.LoadAlternateProfile().kbv(), ColorProfileResources.LoadDefaultProfile().kbv());
    }

    public static CmykColor[] ToCmykArrayWithProfiles(Color2[] colors)
    {
        return ToCmykArrayWithStreams(colors, ColorProfileResources.LoadAlternateProfile().kbv(), ColorProfileResources.LoadDefaultProfile().kbv());
    }

    /// <summary>
    /// Builds one ColorTransform and reuses the rgb and cmyk buffers for every element. This method
    /// neither closes nor disposes the two streams.
    /// </summary>
    public static CmykColor[] ToCmykArrayWithStreams(Color2[] colors, Stream rgbProfile, Stream cmykProfile)
    {
        ColorTransform transform = new ColorTransform(rgbProfile, cmykProfile);
        double[] rgb = new double[3];
        double[] cmyk = new double[4];
        CmykColor[] result = new CmykColor[colors.Length];
        for (int i = 0; i < colors.Length; i++) {
            int argb = colors[i].ToArgb();
            // Channels are scaled to 0..1 before being handed to the transform; alpha is dropped.
            rgb[0] = (argb >> 16 & 0xFF) / 255d;
            rgb[1] = (argb >> 8 & 0xFF) / 255d;
            rgb[2] = (argb & 0xFF) / 255d;
            transform.d(rgb, cmyk);
            // Each CMYK component is read back after the call to d, scaled by 255 and cast to
            // byte, which truncates; 0.5 becomes 127.
            result[i] = CmykColor.FromCmyk((byte)(255d * cmyk[0]), (byte)(255d * cmyk[1]), (byte)(255d * cmyk[2]), (byte)(255d * cmyk[3]));
        }
        return result;
    }

    /// <summary>
    /// Single-color form of the stream conversion; it builds a new ColorTransform on every call.
    /// </summary>
    public static CmykColor ToCmykWithStreams(Color2 color, Stream rgbProfile, Stream cmykProfile)
    {
        ColorTransform transform = new ColorTransform(rgbProfile, cmykProfile);
        double[] rgb = new double[3];
        double[] cmyk = new double[4];
        int argb = color.ToArgb();
        rgb[0] = (argb >> 16 & 0xFF) / 255d;
        rgb[1] = (argb >> 8 & 0xFF) / 255d;
        rgb[2] = (argb & 0xFF) / 255d;
        transform.d(rgb, cmyk);
        return CmykColor.FromCmyk((byte)(255d * cmyk[0]), (byte)(255d * cmyk[1]), (byte)(255d * cmyk[2]), (byte)(255d * cmyk[3]));
    }

    /// <summary>
    /// Lightness as the average of the largest and smallest normalized channels; (255,0,0) gives (0
    /// + 1) / 2 = 0.5.
    /// </summary>
    public float GetBrightness()
    {
        ColorExtents extents = GetExtents();
        return (extents.Min() + extents.Max()) / 2f;
    }

    /// <summary>
    /// Returns degrees in [0, 360); any gray, with all three channels equal, returns 0 without
    /// calling GetExtents, which also avoids dividing by a zero delta.
    /// </summary>
    public float GetHue()
    {
        float hue = 0f;
        int red = value >> 16 & 0xFF;
        int green = value >> 8 & 0xFF;
        int blue = value & 0xFF;
        if (red != green || green != blue) {
            ColorExtents extents = GetExtents();
            float delta = extents.Max() - extents.Min();
            if (extents.R4() == extents.Max()) {
                // Red-dominant case. For (255,0,128): (0 - 0.502) / 1 = -0.502, times 60 gives
                // -30.1, and the wrap below turns that into 329.9.
                hue = (extents.G4() - extents.B4()) / delta;
            } else if (extents.G4() == extents.Max()) {
                // Green-dominant case. For (0,255,0): 2 + 0 = 2, times 60 gives 120.
                hue = 2f + (extents.B4() - extents.R4()) / delta;
            } else if (extents.B4() == extents.Max()) {
                hue = 4f + (extents.R4() - extents.G4()) / delta;
            }
            hue *= 60f;
            if (hue < 0f) {
                hue += 360f;
            }
        }
        return hue;
    }

    public float GetSaturation()
    {
        float saturation = 0f;
        ColorExtents extents = GetExtents();
        // Equal min and max means a gray, which keeps saturation 0 and avoids a zero denominator
        // below.
        if (extents.Min() != extents.Max()) {
            if ((extents.Max() + extents.Min()) / 2f <= 0.5) {
                // Lightness at or below half. For (128,64,64): max 0.502, min 0.251, so 0.251 /
                // 0.753 = 0.333.
                saturation = (extents.Max() - extents.Min()) / (extents.Max() + extents.Min());
            } else {
                saturation = (extents.Max() - extents.Min()) / (2f - extents.Max() - extents.Min());
            }
        }
        return saturation;
    }

    public int ToArgb()
    {
        return value;
    }

    /// <summary>
    /// Returns 0 for colors that did not come from a KnownColor2, including unmatched FromName
    /// input.
    /// </summary>
    public KnownColor2 ToKnownColor()
    {
        return knownColor;
    }

    /// <summary>
    /// Output is the type name and a ResourceCache separator, then the name if one exists, else A,
    /// R, G and B values with ResourceCache labels if set, else ResourceCache text for empty, then
    /// ']'.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(GetType().Name);
        builder.Append(ResourceCache.Lookup(596719275));
        if (name != null) {
            builder.Append(name);
        } else if (isSet) {
            int alpha = value >> 24 & 0xFF;
            int red = value >> 16 & 0xFF;
            int green = value >> 8 & 0xFF;
            int blue = value & 0xFF;
            builder.Append(ResourceCache.Lookup(596719248));
            builder.Append(alpha);
            builder.Append(ResourceCache.Lookup(596719257));
            builder.Append(red);
            builder.Append(ResourceCache.Lookup(596719244));
            builder.Append(green);
            builder.Append(ResourceCache.Lookup(596719347));
            builder.Append(blue);
        } else {
            builder.Append(ResourceCache.Lookup(596719334));
        }
        builder.Append(']');
        return builder.ToString();
    }

    public override bool Equals(object obj)
    {
        return obj is Color2 other && other == this;
    }

    public override int GetHashCode()
    {
        // Empty and set colors with the same value hash apart, which matches == checking isSet.
        if (!isSet) {
            return value;
        }
        return value ^ 1;
    }

    private static void CheckByte(int component, string paramName)
    {
        // Masking with 0xFF rejects anything outside 0..255: -1 masks to 255 and 256 masks to 0,
        // and neither equals the input.
        if ((component & 0xFF) != component) {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596719338));
        }
    }

    /// <summary>
    /// Does no masking, so callers must pass values already in 0..255; FromArgbWithAlpha checks
    /// this and the private constructor passes bytes.
    /// </summary>
    private static int MakeArgb(int alpha, int red, int green, int blue)
    {
        return red << 16 | green << 8 | blue | alpha << 24;
    }

    /// <summary>
    /// Normalizes each channel to 0..1 and keeps the smallest and largest values beside the three
    /// channels, so the hue, saturation and brightness math share one unpacking.
    /// </summary>
    private ColorExtents GetExtents()
    {
        int red = value >> 16 & 0xFF;
        int green = value >> 8 & 0xFF;
        int blue = value & 0xFF;
        float r = red / 255f;
        float g = green / 255f;
        float b = blue / 255f;
        float max = Math.Max(Math.Max(g, r), b);
        return new ColorExtents(Math.Min(Math.Min(g, r), b), max, r, g, b);
    }

    /// <summary>
    /// Read-only carrier of the normalized min, max and per-channel values produced by GetExtents.
    /// </summary>
    private struct ColorExtents
    {
        private readonly float min;
        private readonly float max;
        private readonly float red;
        private readonly float green;
        private readonly float blue;

        public ColorExtents(float min, float max, float red, float green, float blue)
        {
            this.min = min;
            this.max = max;
            this.red = red;
            this.green = green;
            this.blue = blue;
        }

        public float Min()
        {
            return min;
        }

        public float Max()
        {
            return max;
        }

        public float R4()
        {
            return red;
        }

        public float G4()
        {
            return green;
        }

        public float B4()
        {
            return blue;
        }
    }
}
