using System;
using System.Globalization;

using Aspose.Drawing;

/// <summary>
/// Represents ARGB (alpha, red, green and blue) colors.
/// </summary>
internal sealed class ArgbColor2
{
    private readonly int argb;
    public ArgbColor2(int argb)
    {
        this.argb = argb;
    }

    public ArgbColor2(int a, int r, int g, int b)
    {
        a = (a & 255) << 24;
        r = (r & 255) << 16;
        g = (g & 255) << 8;
        b &= 255;

        this.argb = a | r | g | b;
    }

    public ArgbColor2(int alpha, ArgbColor2 color)
    : this(alpha, color.Red2(), color.Green2(), color.Blue())
    {
    }

    public ArgbColor2(int r, int g, int b)
    : this(255, r, g, b)
    {
    }

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF0F8FF.
    /// </summary>
    public static readonly ArgbColor2 AliceBlue = new ArgbColor2(-984833);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFAEBD7.
    /// </summary>
    public static readonly ArgbColor2 AntiqueWhite = new ArgbColor2(-332841);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00FFFF.
    /// </summary>
    public static readonly ArgbColor2 Aqua = new ArgbColor2(-16711681);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF7FFFD4.
    /// </summary>
    public static readonly ArgbColor2 Aquamarine = new ArgbColor2(-8388652);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF0FFFF.
    /// </summary>
    public static readonly ArgbColor2 Azure = new ArgbColor2(-983041);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF5F5DC.
    /// </summary>
    public static readonly ArgbColor2 Beige = new ArgbColor2(-657956);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFE4C4.
    /// </summary>
    public static readonly ArgbColor2 Bisque = new ArgbColor2(-6972);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF000000.
    /// </summary>
    public static readonly ArgbColor2 Black = new ArgbColor2(unchecked((int)0xff000000));

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFEBCD.
    /// </summary>
    public static readonly ArgbColor2 BlanchedAlmond = new ArgbColor2(-5171);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF0000FF.
    /// </summary>
    public static readonly ArgbColor2 Blue2 = new ArgbColor2(unchecked((int)0xff0000ff));

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF8A2BE2.
    /// </summary>
    public static readonly ArgbColor2 BlueViolet = new ArgbColor2(-7722014);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFA52A2A.
    /// </summary>
    public static readonly ArgbColor2 Brown = new ArgbColor2(-5952982);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFDEB887.
    /// </summary>
    public static readonly ArgbColor2 BurlyWood = new ArgbColor2(-2180985);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF5F9EA0.
    /// </summary>
    public static readonly ArgbColor2 CadetBlue = new ArgbColor2(-10510688);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF7FFF00.
    /// </summary>
    public static readonly ArgbColor2 Chartreuse = new ArgbColor2(-8388864);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFD2691E.
    /// </summary>
    public static readonly ArgbColor2 Chocolate = new ArgbColor2(-2987746);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF7F50.
    /// </summary>
    public static readonly ArgbColor2 Coral = new ArgbColor2(-32944);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF6495ED.
    /// </summary>
    public static readonly ArgbColor2 CornflowerBlue = new ArgbColor2(-10185235);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFF8DC.
    /// </summary>
    public static readonly ArgbColor2 Cornsilk = new ArgbColor2(-1828);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFDC143C.
    /// </summary>
    public static readonly ArgbColor2 Crimson = new ArgbColor2(-2354116);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00FFFF.
    /// </summary>
    public static readonly ArgbColor2 Cyan = new ArgbColor2(-16711681);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00008B.
    /// </summary>
    public static readonly ArgbColor2 DarkBlue = new ArgbColor2(-16777077);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF008B8B.
    /// </summary>
    public static readonly ArgbColor2 DarkCyan = new ArgbColor2(-16741493);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFB8860B.
    /// </summary>
    public static readonly ArgbColor2 DarkGoldenrod = new ArgbColor2(-4684277);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFA9A9A9.
    /// </summary>
    public static readonly ArgbColor2 DarkGray = new ArgbColor2(-5658199);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF006400.
    /// </summary>
    public static readonly ArgbColor2 DarkGreen = new ArgbColor2(-16751616);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFBDB76B.
    /// </summary>
    public static readonly ArgbColor2 DarkKhaki = new ArgbColor2(-4343957);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF8B008B.
    /// </summary>
    public static readonly ArgbColor2 DarkMagenta = new ArgbColor2(-7667573);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF556B2F.
    /// </summary>
    public static readonly ArgbColor2 DarkOliveGreen = new ArgbColor2(-11179217);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF8C00.
    /// </summary>
    public static readonly ArgbColor2 DarkOrange = new ArgbColor2(-29696);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF9932CC.
    /// </summary>
    public static readonly ArgbColor2 DarkOrchid = new ArgbColor2(-6737204);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF8B0000.
    /// </summary>
    public static readonly ArgbColor2 DarkRed = new ArgbColor2(-7667712);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFE9967A.
    /// </summary>
    public static readonly ArgbColor2 DarkSalmon = new ArgbColor2(-1468806);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF8FBC8B.
    /// </summary>
    public static readonly ArgbColor2 DarkSeaGreen = new ArgbColor2(-7357301);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF483D8B.
    /// </summary>
    public static readonly ArgbColor2 DarkSlateBlue = new ArgbColor2(-12042869);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF2F4F4F.
    /// </summary>
    public static readonly ArgbColor2 DarkSlateGray = new ArgbColor2(-13676721);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00CED1.
    /// </summary>
    public static readonly ArgbColor2 DarkTurquoise = new ArgbColor2(-16724271);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF9400D3.
    /// </summary>
    public static readonly ArgbColor2 DarkViolet = new ArgbColor2(-7077677);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF1493.
    /// </summary>
    public static readonly ArgbColor2 DeepPink = new ArgbColor2(-60269);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00BFFF.
    /// </summary>
    public static readonly ArgbColor2 DeepSkyBlue = new ArgbColor2(-16728065);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF696969.
    /// </summary>
    public static readonly ArgbColor2 DimGray = new ArgbColor2(-9868951);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF1E90FF.
    /// </summary>
    public static readonly ArgbColor2 DodgerBlue = new ArgbColor2(-14774017);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFB22222.
    /// </summary>
    public static readonly ArgbColor2 FireBrick = new ArgbColor2(-5103070);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFFAF0.
    /// </summary>
    public static readonly ArgbColor2 FloralWhite = new ArgbColor2(-1296);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF228B22.
    /// </summary>
    public static readonly ArgbColor2 ForestGreen = new ArgbColor2(-14513374);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF00FF.
    /// </summary>
    public static readonly ArgbColor2 Fuchsia = new ArgbColor2(-65281);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFDCDCDC.
    /// </summary>
    public static readonly ArgbColor2 Gainsboro = new ArgbColor2(-2302756);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF8F8FF.
    /// </summary>
    public static readonly ArgbColor2 GhostWhite = new ArgbColor2(-460545);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFD700.
    /// </summary>
    public static readonly ArgbColor2 Gold = new ArgbColor2(-10496);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF808080.
    /// </summary>
    public static readonly ArgbColor2 Gray = new ArgbColor2(-8355712);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF008000.
    /// </summary>
    public static readonly ArgbColor2 Green = new ArgbColor2(-16744448);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFADFF2F.
    /// </summary>
    public static readonly ArgbColor2 GreenYellow = new ArgbColor2(-5374161);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFDAA520.
    /// </summary>
    public static readonly ArgbColor2 Goldenrod = new ArgbColor2(-2448096);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF0FFF0.
    /// </summary>
    public static readonly ArgbColor2 Honeydew = new ArgbColor2(-983056);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF69B4.
    /// </summary>
    public static readonly ArgbColor2 HotPink = new ArgbColor2(-38476);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFCD5C5C.
    /// </summary>
    public static readonly ArgbColor2 IndianRed = new ArgbColor2(-3318692);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF4B0082.
    /// </summary>
    public static readonly ArgbColor2 Indigo = new ArgbColor2(-11861886);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFFFF0.
    /// </summary>
    public static readonly ArgbColor2 Ivory = new ArgbColor2(-16);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF0E68C.
    /// </summary>
    public static readonly ArgbColor2 Khaki = new ArgbColor2(-989556);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFE6E6FA.
    /// </summary>
    public static readonly ArgbColor2 Lavender = new ArgbColor2(-1644806);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFF0F5.
    /// </summary>
    public static readonly ArgbColor2 LavenderBlush = new ArgbColor2(-3851);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF7CFC00.
    /// </summary>
    public static readonly ArgbColor2 LawnGreen = new ArgbColor2(-8586240);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFFACD.
    /// </summary>
    public static readonly ArgbColor2 LemonChiffon = new ArgbColor2(-1331);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFADD8E6.
    /// </summary>
    public static readonly ArgbColor2 LightBlue = new ArgbColor2(-5383962);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF08080.
    /// </summary>
    public static readonly ArgbColor2 LightCoral = new ArgbColor2(-1015680);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFE0FFFF.
    /// </summary>
    public static readonly ArgbColor2 LightCyan = new ArgbColor2(-2031617);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFAFAD2.
    /// </summary>
    public static readonly ArgbColor2 LightGoldenrodYellow = new ArgbColor2(-329006);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFD3D3D3.
    /// </summary>
    public static readonly ArgbColor2 LightGray = new ArgbColor2(-2894893);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF90EE90.
    /// </summary>
    public static readonly ArgbColor2 LightGreen = new ArgbColor2(-7278960);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFB6C1.
    /// </summary>
    public static readonly ArgbColor2 LightPink = new ArgbColor2(-18751);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFA07A.
    /// </summary>
    public static readonly ArgbColor2 LightSalmon = new ArgbColor2(-24454);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF20B2AA.
    /// </summary>
    public static readonly ArgbColor2 LightSeaGreen = new ArgbColor2(-14634326);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF87CEFA.
    /// </summary>
    public static readonly ArgbColor2 LightSkyBlue = new ArgbColor2(-7876870);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF778899.
    /// </summary>
    public static readonly ArgbColor2 LightSlateGray = new ArgbColor2(-8943463);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFB0C4DE.
    /// </summary>
    public static readonly ArgbColor2 LightSteelBlue = new ArgbColor2(-5192482);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFFFE0.
    /// </summary>
    public static readonly ArgbColor2 LightYellow = new ArgbColor2(-32);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00FF00.
    /// </summary>
    public static readonly ArgbColor2 Lime = new ArgbColor2(-16711936);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF32CD32.
    /// </summary>
    public static readonly ArgbColor2 LimeGreen = new ArgbColor2(-13447886);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFAF0E6.
    /// </summary>
    public static readonly ArgbColor2 Linen = new ArgbColor2(-331546);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF00FF.
    /// </summary>
    public static readonly ArgbColor2 Magenta = new ArgbColor2(-65281);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF800000.
    /// </summary>
    public static readonly ArgbColor2 Maroon = new ArgbColor2(-8388608);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF66CDAA.
    /// </summary>
    public static readonly ArgbColor2 MediumAquamarine = new ArgbColor2(-10039894);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF0000CD.
    /// </summary>
    public static readonly ArgbColor2 MediumBlue = new ArgbColor2(-16777011);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFBA55D3.
    /// </summary>
    public static readonly ArgbColor2 MediumOrchid = new ArgbColor2(-4565549);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF9370DB.
    /// </summary>
    public static readonly ArgbColor2 MediumPurple = new ArgbColor2(-7114533);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF3CB371.
    /// </summary>
    public static readonly ArgbColor2 MediumSeaGreen = new ArgbColor2(-12799119);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF7B68EE.
    /// </summary>
    public static readonly ArgbColor2 MediumSlateBlue = new ArgbColor2(-8689426);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00FA9A.
    /// </summary>
    public static readonly ArgbColor2 MediumSpringGreen = new ArgbColor2(-16713062);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF48D1CC.
    /// </summary>
    public static readonly ArgbColor2 MediumTurquoise = new ArgbColor2(-12004916);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFC71585.
    /// </summary>
    public static readonly ArgbColor2 MediumVioletRed = new ArgbColor2(-3730043);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF191970.
    /// </summary>
    public static readonly ArgbColor2 MidnightBlue = new ArgbColor2(-15132304);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF5FFFA.
    /// </summary>
    public static readonly ArgbColor2 MintCream = new ArgbColor2(-655366);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFE4E1.
    /// </summary>
    public static readonly ArgbColor2 MistyRose = new ArgbColor2(-6943);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFE4B5.
    /// </summary>
    public static readonly ArgbColor2 Moccasin = new ArgbColor2(-6987);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFDEAD.
    /// </summary>
    public static readonly ArgbColor2 NavajoWhite = new ArgbColor2(-8531);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF000080.
    /// </summary>
    public static readonly ArgbColor2 Navy = new ArgbColor2(-16777088);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFDF5E6.
    /// </summary>
    public static readonly ArgbColor2 OldLace = new ArgbColor2(-133658);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF808000.
    /// </summary>
    public static readonly ArgbColor2 Olive = new ArgbColor2(-8355840);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF6B8E23.
    /// </summary>
    public static readonly ArgbColor2 OliveDrab = new ArgbColor2(-9728477);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFA500.
    /// </summary>
    public static readonly ArgbColor2 Orange = new ArgbColor2(-23296);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF4500.
    /// </summary>
    public static readonly ArgbColor2 OrangeRed = new ArgbColor2(-47872);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFDA70D6.
    /// </summary>
    public static readonly ArgbColor2 Orchid = new ArgbColor2(-2461482);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFEEE8AA.
    /// </summary>
    public static readonly ArgbColor2 PaleGoldenrod = new ArgbColor2(-1120086);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF98FB98.
    /// </summary>
    public static readonly ArgbColor2 PaleGreen = new ArgbColor2(-6751336);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFAFEEEE.
    /// </summary>
    public static readonly ArgbColor2 PaleTurquoise = new ArgbColor2(-5247250);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFDB7093.
    /// </summary>
    public static readonly ArgbColor2 PaleVioletRed = new ArgbColor2(-2396013);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFEFD5.
    /// </summary>
    public static readonly ArgbColor2 PapayaWhip = new ArgbColor2(-4139);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFDAB9.
    /// </summary>
    public static readonly ArgbColor2 PeachPuff = new ArgbColor2(-9543);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFCD853F.
    /// </summary>
    public static readonly ArgbColor2 Peru = new ArgbColor2(-3308225);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFC0CB.
    /// </summary>
    public static readonly ArgbColor2 Pink = new ArgbColor2(-16181);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFDDA0DD.
    /// </summary>
    public static readonly ArgbColor2 Plum = new ArgbColor2(-2252579);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFB0E0E6.
    /// </summary>
    public static readonly ArgbColor2 PowderBlue = new ArgbColor2(-5185306);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF800080.
    /// </summary>
    public static readonly ArgbColor2 Purple = new ArgbColor2(-8388480);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF0000.
    /// </summary>
    public static readonly ArgbColor2 Red = new ArgbColor2(-65536);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFBC8F8F.
    /// </summary>
    public static readonly ArgbColor2 RosyBrown = new ArgbColor2(-4419697);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF4169E1.
    /// </summary>
    public static readonly ArgbColor2 RoyalBlue = new ArgbColor2(-12490271);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF8B4513.
    /// </summary>
    public static readonly ArgbColor2 SaddleBrown = new ArgbColor2(-7650029);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFA8072.
    /// </summary>
    public static readonly ArgbColor2 Salmon = new ArgbColor2(-360334);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF4A460.
    /// </summary>
    public static readonly ArgbColor2 SandyBrown = new ArgbColor2(-744352);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF2E8B57.
    /// </summary>
    public static readonly ArgbColor2 SeaGreen = new ArgbColor2(-13726889);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFF5EE.
    /// </summary>
    public static readonly ArgbColor2 SeaShell = new ArgbColor2(-2578);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFA0522D.
    /// </summary>
    public static readonly ArgbColor2 Sienna = new ArgbColor2(-6270419);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFC0C0C0.
    /// </summary>
    public static readonly ArgbColor2 Silver = new ArgbColor2(-4144960);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF87CEEB.
    /// </summary>
    public static readonly ArgbColor2 SkyBlue = new ArgbColor2(-7876885);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF6A5ACD.
    /// </summary>
    public static readonly ArgbColor2 SlateBlue = new ArgbColor2(-9807155);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF708090.
    /// </summary>
    public static readonly ArgbColor2 SlateGray = new ArgbColor2(-9404272);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFFAFA.
    /// </summary>
    public static readonly ArgbColor2 Snow = new ArgbColor2(-1286);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF00FF7F.
    /// </summary>
    public static readonly ArgbColor2 SpringGreen = new ArgbColor2(-16711809);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF4682B4.
    /// </summary>
    public static readonly ArgbColor2 SteelBlue = new ArgbColor2(-12156236);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFD2B48C.
    /// </summary>
    public static readonly ArgbColor2 Tan = new ArgbColor2(-2968436);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF008080.
    /// </summary>
    public static readonly ArgbColor2 Teal = new ArgbColor2(-16744320);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFD8BFD8.
    /// </summary>
    public static readonly ArgbColor2 Thistle = new ArgbColor2(-2572328);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFF6347.
    /// </summary>
    public static readonly ArgbColor2 Tomato = new ArgbColor2(-40121);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF40E0D0.
    /// </summary>
    public static readonly ArgbColor2 Turquoise = new ArgbColor2(-12525360);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFEE82EE.
    /// </summary>
    public static readonly ArgbColor2 Violet = new ArgbColor2(-1146130);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF5DEB3.
    /// </summary>
    public static readonly ArgbColor2 Wheat = new ArgbColor2(-663885);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFFFFF.
    /// </summary>
    public static readonly ArgbColor2 White = new ArgbColor2(-1);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFF5F5F5.
    /// </summary>
    public static readonly ArgbColor2 WhiteSmoke = new ArgbColor2(-657931);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FFFFFF00.
    /// </summary>
    public static readonly ArgbColor2 Yellow = new ArgbColor2(-256);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #FF9ACD32.
    /// </summary>
    public static readonly ArgbColor2 YellowGreen = new ArgbColor2(-6632142);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #00FFFFFF.
    /// </summary>
    public static readonly ArgbColor2 TransparentWhite = new ArgbColor2(16777215);

    /// <summary>
    /// Gets a system-defined color that has an ARGB value of #00000000.
    /// </summary>
    public static readonly ArgbColor2 Transparent = new ArgbColor2(0);

    /// <summary>
    /// Converts this color to a <see cref="Color"/> structure.
    /// </summary>
    public Color ToDrawingColor()
    {
        return vJ.d((ArgbColor2) this);
    }

    public static ArgbColor2 FromDrawingColor(Color color)
    {
        return vJ.d(color);
    }

    public static ArgbColor2 FromRgb(int r, int g, int b)
    {
        return new ArgbColor2(r, g, b);
    }

    public static ArgbColor2 FromArgb(int a, int r, int g, int b)
    {
        return new ArgbColor2(a, r, g, b);
    }

    /// <summary>
    /// Blend two colors. Blending color appears as translucent color over background color.
    /// </summary>
    /// <param name="blending">Blending color.</param>
    /// <param name="background">Background color.</param>
    /// <returns>Blended color.</returns>
    public static ArgbColor2 Blend(ArgbColor2 blending, ArgbColor2 background)
    {
        double a = blending.Alpha() / 255.0;
        double sa = 1.0 - a;

        int r = (int)Math.Round(blending.Red2() * a + background.Red2() * sa);
        int g = (int)Math.Round(blending.Green2() * a + background.Green2() * sa);
        int b = (int)Math.Round(blending.Blue() * a + background.Blue() * sa);

        return new ArgbColor2(255, r, g, b);
    }

    /// <summary>
    /// Converts this color to a human-readable string.
    /// </summary>
    public override string ToString()
    {
        return string.Format("[Color: {0}]", this.argb.ToString("X8", CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Gets the alpha component value of this color.
    /// </summary>
    public int Alpha()
    {
        return (this.argb >> 24) & 255;
    }

    /// <summary>
    /// Gets the red component value of this color.
    /// </summary>
    public int Red2()
    {
        return (this.argb >> 16) & 255;
    }

    /// <summary>
    /// Gets the green component value of this color.
    /// </summary>
    public int Green2()
    {
        return (this.argb >> 8) & 255;
    }

    /// <summary>
    /// Gets the blue component value of this color.
    /// </summary>
    public int Blue()
    {
        return this.argb & 255;
    }

    /// <summary>
    /// Gets a value indicating whether the ARGB value of this color is zero.
    /// </summary>
    public bool IsEmpty()
    {
        return this.argb == 0;
    }

    public int ToArgb()
    {
        return argb;
    }

    public override int GetHashCode()
    {
        return this.argb;
    }

    public override bool Equals(object obj)
    {
        ArgbColor2 then = obj as ArgbColor2;
        if (then == null) return false;
        return ArgbColor2.AreEqual(this, then);
    }

    public static bool AreEqual(ArgbColor2 first, ArgbColor2 second)
    {
        if (ReferenceEquals(first, second)) return true;
        if (ReferenceEquals(first, null)) return false;
        if (ReferenceEquals(second, null)) return false;
        
        return first.argb == second.argb;
    }

    public static bool operator ==(ArgbColor2 first, ArgbColor2 second)
    {
        return AreEqual(first, second);
    }

    public static bool operator !=(ArgbColor2 first, ArgbColor2 second)
    {
        return !AreEqual(first, second);
    }
}
