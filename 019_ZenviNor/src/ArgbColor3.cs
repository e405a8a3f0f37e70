using System;

/// <summary>
/// Specifies a color in terms of alpha, red, green, and blue values.
/// </summary>
[Serializable]
public sealed partial class ArgbColor3
{
    #region Public Fields

    /// <summary>
    /// Gets the system-defined color with the value R=240 G=248 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 AliceBlue = new ArgbColor3(-984833);

    /// <summary>
    /// Gets the system-defined color with the value R=250 G=235 B=215 A=255.
    /// </summary>
    public static readonly ArgbColor3 AntiqueWhite = new ArgbColor3(-332841);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=255 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 Aqua = new ArgbColor3(-16711681);

    /// <summary>
    /// Gets the system-defined color with the value R=127 G=255 B=212 A=255.
    /// </summary>
    public static readonly ArgbColor3 Aquamarine = new ArgbColor3(-8388652);

    /// <summary>
    /// Gets the system-defined color with the value R=240 G=255 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 Azure = new ArgbColor3(-983041);

    /// <summary>
    /// Gets the system-defined color with the value R=245 G=245 B=220 A=255.
    /// </summary>
    public static readonly ArgbColor3 Beige = new ArgbColor3(-657956);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=228 B=196 A=255.
    /// </summary>
    public static readonly ArgbColor3 Bisque = new ArgbColor3(-6972);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=0 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Black = new ArgbColor3(-16777216);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=235 B=205 A=255.
    /// </summary>
    public static readonly ArgbColor3 BlanchedAlmond = new ArgbColor3(-5171);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=0 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 Blue = new ArgbColor3(-16776961);

    /// <summary>
    /// Gets the system-defined color with the value R=138 G=43 B=226 A=255.
    /// </summary>
    public static readonly ArgbColor3 BlueViolet = new ArgbColor3(-7722014);

    /// <summary>
    /// Gets the system-defined color with the value R=165 G=42 B=42 A=255.
    /// </summary>
    public static readonly ArgbColor3 Brown = new ArgbColor3(-5952982);

    /// <summary>
    /// Gets the system-defined color with the value R=222 G=184 B=135 A=255.
    /// </summary>
    public static readonly ArgbColor3 BurlyWood = new ArgbColor3(-2180985);

    /// <summary>
    /// Gets the system-defined color with the value R=95 G=158 B=160 A=255.
    /// </summary>
    public static readonly ArgbColor3 CadetBlue = new ArgbColor3(-10510688);

    /// <summary>
    /// Gets the system-defined color with the value R=127 G=255 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Chartreuse = new ArgbColor3(-8388864);

    /// <summary>
    /// Gets the system-defined color with the value R=210 G=105 B=30 A=255.
    /// </summary>
    public static readonly ArgbColor3 Chocolate = new ArgbColor3(-2987746);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=127 B=80 A=255.
    /// </summary>
    public static readonly ArgbColor3 Coral = new ArgbColor3(-32944);

    /// <summary>
    /// Gets the system-defined color with the value R=100 G=149 B=237 A=255.
    /// </summary>
    public static readonly ArgbColor3 CornflowerBlue = new ArgbColor3(-10185235);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=248 B=220 A=255.
    /// </summary>
    public static readonly ArgbColor3 Cornsilk = new ArgbColor3(-1828);

    /// <summary>
    /// Gets the system-defined color with the value R=220 G=20 B=60 A=255.
    /// </summary>
    public static readonly ArgbColor3 Crimson = new ArgbColor3(-2354116);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=255 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 Cyan = new ArgbColor3(-16711681);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=0 B=139 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkBlue = new ArgbColor3(-16777077);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=139 B=139 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkCyan = new ArgbColor3(-16741493);

    /// <summary>
    /// Gets the system-defined color with the value R=184 G=134 B=11 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkGoldenrod = new ArgbColor3(-4684277);

    /// <summary>
    /// Gets the system-defined color with the value R=169 G=169 B=169 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkGray = new ArgbColor3(-5658199);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=100 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkGreen = new ArgbColor3(-16751616);

    /// <summary>
    /// Gets the system-defined color with the value R=189 G=183 B=107 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkKhaki = new ArgbColor3(-4343957);

    /// <summary>
    /// Gets the system-defined color with the value R=139 G=0 B=139 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkMagenta = new ArgbColor3(-7667573);

    /// <summary>
    /// Gets the system-defined color with the value R=85 G=107 B=47 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkOliveGreen = new ArgbColor3(-11179217);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=140 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkOrange = new ArgbColor3(-29696);

    /// <summary>
    /// Gets the system-defined color with the value R=153 G=50 B=204 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkOrchid = new ArgbColor3(-6737204);

    /// <summary>
    /// Gets the system-defined color with the value R=139 G=0 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkRed = new ArgbColor3(-7667712);

    /// <summary>
    /// Gets the system-defined color with the value R=233 G=150 B=122 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkSalmon = new ArgbColor3(-1468806);

    /// <summary>
    /// Gets the system-defined color with the value R=143 G=188 B=143 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkSeaGreen = new ArgbColor3(-7357301);

    /// <summary>
    /// Gets the system-defined color with the value R=72 G=61 B=139 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkSlateBlue = new ArgbColor3(-12042869);

    /// <summary>
    /// Gets the system-defined color with the value R=47 G=79 B=79 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkSlateGray = new ArgbColor3(-13676721);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=206 B=209 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkTurquoise = new ArgbColor3(-16724271);

    /// <summary>
    /// Gets the system-defined color with the value R=148 G=0 B=211 A=255.
    /// </summary>
    public static readonly ArgbColor3 DarkViolet = new ArgbColor3(-7077677);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=20 B=147 A=255.
    /// </summary>
    public static readonly ArgbColor3 DeepPink = new ArgbColor3(-60269);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=191 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 DeepSkyBlue = new ArgbColor3(-16728065);

    /// <summary>
    /// Gets the system-defined color with the value R=105 G=105 B=105 A=255.
    /// </summary>
    public static readonly ArgbColor3 DimGray = new ArgbColor3(-9868951);

    /// <summary>
    /// Gets the system-defined color with the value R=30 G=144 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 DodgerBlue = new ArgbColor3(-14774017);

    /// <summary>
    /// Gets the system-defined color with the value R=178 G=34 B=34 A=255.
    /// </summary>
    public static readonly ArgbColor3 Firebrick = new ArgbColor3(-5103070);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=250 B=240 A=255.
    /// </summary>
    public static readonly ArgbColor3 FloralWhite = new ArgbColor3(-1296);

    /// <summary>
    /// Gets the system-defined color with the value R=34 G=139 B=34 A=255.
    /// </summary>
    public static readonly ArgbColor3 ForestGreen = new ArgbColor3(-14513374);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=0 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 Fuchsia = new ArgbColor3(-65281);

    /// <summary>
    /// Gets the system-defined color with the value R=220 G=220 B=220 A=255.
    /// </summary>
    public static readonly ArgbColor3 Gainsboro = new ArgbColor3(-2302756);

    /// <summary>
    /// Gets the system-defined color with the value R=248 G=248 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 GhostWhite = new ArgbColor3(-460545);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=215 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Gold = new ArgbColor3(-10496);

    /// <summary>
    /// Gets the system-defined color with the value R=218 G=165 B=32 A=255.
    /// </summary>
    public static readonly ArgbColor3 Goldenrod = new ArgbColor3(-2448096);

    /// <summary>
    /// Gets the system-defined color with the value R=128 G=128 B=128 A=255.
    /// </summary>
    public static readonly ArgbColor3 Gray = new ArgbColor3(-8355712);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=128 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Green = new ArgbColor3(-16744448);

    /// <summary>
    /// Gets the system-defined color with the value R=173 G=255 B=47 A=255.
    /// </summary>
    public static readonly ArgbColor3 GreenYellow = new ArgbColor3(-5374161);

    /// <summary>
    /// Gets the system-defined color with the value R=240 G=255 B=240 A=255.
    /// </summary>
    public static readonly ArgbColor3 Honeydew = new ArgbColor3(-983056);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=105 B=180 A=255.
    /// </summary>
    public static readonly ArgbColor3 HotPink = new ArgbColor3(-38476);

    /// <summary>
    /// Gets the system-defined color with the value R=205 G=92 B=92 A=255.
    /// </summary>
    public static readonly ArgbColor3 IndianRed = new ArgbColor3(-3318692);

    /// <summary>
    /// Gets the system-defined color with the value R=75 G=0 B=130 A=255.
    /// </summary>
    public static readonly ArgbColor3 Indigo = new ArgbColor3(-11861886);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=255 B=240 A=255.
    /// </summary>
    public static readonly ArgbColor3 Ivory = new ArgbColor3(-16);

    /// <summary>
    /// Gets the system-defined color with the value R=240 G=230 B=140 A=255.
    /// </summary>
    public static readonly ArgbColor3 Khaki = new ArgbColor3(-989556);

    /// <summary>
    /// Gets the system-defined color with the value R=230 G=230 B=250 A=255.
    /// </summary>
    public static readonly ArgbColor3 Lavender = new ArgbColor3(-1644806);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=240 B=245 A=255.
    /// </summary>
    public static readonly ArgbColor3 LavenderBlush = new ArgbColor3(-3851);

    /// <summary>
    /// Gets the system-defined color with the value R=124 G=252 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 LawnGreen = new ArgbColor3(-8586240);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=250 B=205 A=255.
    /// </summary>
    public static readonly ArgbColor3 LemonChiffon = new ArgbColor3(-1331);

    /// <summary>
    /// Gets the system-defined color with the value R=173 G=216 B=230 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightBlue = new ArgbColor3(-5383962);

    /// <summary>
    /// Gets the system-defined color with the value R=240 G=128 B=128 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightCoral = new ArgbColor3(-1015680);

    /// <summary>
    /// Gets the system-defined color with the value R=224 G=255 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightCyan = new ArgbColor3(-2031617);

    /// <summary>
    /// Gets the system-defined color with the value R=250 G=250 B=210 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightGoldenrodYellow = new ArgbColor3(-329006);

    /// <summary>
    /// Gets the system-defined color with the value R=211 G=211 B=211 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightGray = new ArgbColor3(-2894893);

    /// <summary>
    /// Gets the system-defined color with the value R=144 G=238 B=144 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightGreen = new ArgbColor3(-7278960);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=182 B=193 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightPink = new ArgbColor3(-18751);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=160 B=122 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightSalmon = new ArgbColor3(-24454);

    /// <summary>
    /// Gets the system-defined color with the value R=32 G=178 B=170 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightSeaGreen = new ArgbColor3(-14634326);

    /// <summary>
    /// Gets the system-defined color with the value R=135 G=206 B=250 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightSkyBlue = new ArgbColor3(-7876870);

    /// <summary>
    /// Gets the system-defined color with the value R=119 G=136 B=153 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightSlateGray = new ArgbColor3(-8943463);

    /// <summary>
    /// Gets the system-defined color with the value R=176 G=196 B=222 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightSteelBlue = new ArgbColor3(-5192482);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=255 B=224 A=255.
    /// </summary>
    public static readonly ArgbColor3 LightYellow = new ArgbColor3(-32);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=255 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Lime = new ArgbColor3(-16711936);

    /// <summary>
    /// Gets the system-defined color with the value R=50 G=205 B=50 A=255.
    /// </summary>
    public static readonly ArgbColor3 LimeGreen = new ArgbColor3(-13447886);

    /// <summary>
    /// Gets the system-defined color with the value R=250 G=240 B=230 A=255.
    /// </summary>
    public static readonly ArgbColor3 Linen = new ArgbColor3(-331546);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=0 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 Magenta = new ArgbColor3(-65281);

    /// <summary>
    /// Gets the system-defined color with the value R=128 G=0 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Maroon = new ArgbColor3(-8388608);

    /// <summary>
    /// Gets the system-defined color with the value R=102 G=205 B=170 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumAquamarine = new ArgbColor3(-10039894);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=0 B=205 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumBlue = new ArgbColor3(-16777011);

    /// <summary>
    /// Gets the system-defined color with the value R=186 G=85 B=211 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumOrchid = new ArgbColor3(-4565549);

    /// <summary>
    /// Gets the system-defined color with the value R=147 G=112 B=219 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumPurple = new ArgbColor3(-7114533);

    /// <summary>
    /// Gets the system-defined color with the value R=60 G=179 B=113 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumSeaGreen = new ArgbColor3(-12799119);

    /// <summary>
    /// Gets the system-defined color with the value R=123 G=104 B=238 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumSlateBlue = new ArgbColor3(-8689426);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=250 B=154 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumSpringGreen = new ArgbColor3(-16713062);

    /// <summary>
    /// Gets the system-defined color with the value R=72 G=209 B=204 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumTurquoise = new ArgbColor3(-12004916);

    /// <summary>
    /// Gets the system-defined color with the value R=199 G=21 B=133 A=255.
    /// </summary>
    public static readonly ArgbColor3 MediumVioletRed = new ArgbColor3(-3730043);

    /// <summary>
    /// Gets the system-defined color with the value R=25 G=25 B=112 A=255.
    /// </summary>
    public static readonly ArgbColor3 MidnightBlue = new ArgbColor3(-15132304);

    /// <summary>
    /// Gets the system-defined color with the value R=245 G=255 B=250 A=255.
    /// </summary>
    public static readonly ArgbColor3 MintCream = new ArgbColor3(-655366);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=228 B=225 A=255.
    /// </summary>
    public static readonly ArgbColor3 MistyRose = new ArgbColor3(-6943);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=228 B=181 A=255.
    /// </summary>
    public static readonly ArgbColor3 Moccasin = new ArgbColor3(-6987);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=222 B=173 A=255.
    /// </summary>
    public static readonly ArgbColor3 NavajoWhite = new ArgbColor3(-8531);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=0 B=128 A=255.
    /// </summary>
    public static readonly ArgbColor3 Navy = new ArgbColor3(-16777088);

    /// <summary>
    /// Gets the system-defined color with the value R=253 G=245 B=230 A=255.
    /// </summary>
    public static readonly ArgbColor3 OldLace = new ArgbColor3(-133658);

    /// <summary>
    /// Gets the system-defined color with the value R=128 G=128 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Olive = new ArgbColor3(-8355840);

    /// <summary>
    /// Gets the system-defined color with the value R=107 G=142 B=35 A=255.
    /// </summary>
    public static readonly ArgbColor3 OliveDrab = new ArgbColor3(-9728477);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=165 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Orange = new ArgbColor3(-23296);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=69 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 OrangeRed = new ArgbColor3(-47872);

    /// <summary>
    /// Gets the system-defined color with the value R=218 G=112 B=214 A=255.
    /// </summary>
    public static readonly ArgbColor3 Orchid = new ArgbColor3(-2461482);

    /// <summary>
    /// Gets the system-defined color with the value R=238 G=232 B=170 A=255.
    /// </summary>
    public static readonly ArgbColor3 PaleGoldenrod = new ArgbColor3(-1120086);

    /// <summary>
    /// Gets the system-defined color with the value R=152 G=251 B=152 A=255.
    /// </summary>
    public static readonly ArgbColor3 PaleGreen = new ArgbColor3(-6751336);

    /// <summary>
    /// Gets the system-defined color with the value R=175 G=238 B=238 A=255.
    /// </summary>
    public static readonly ArgbColor3 PaleTurquoise = new ArgbColor3(-5247250);

    /// <summary>
    /// Gets the system-defined color with the value R=219 G=112 B=147 A=255.
    /// </summary>
    public static readonly ArgbColor3 PaleVioletRed = new ArgbColor3(-2396013);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=239 B=213 A=255.
    /// </summary>
    public static readonly ArgbColor3 PapayaWhip = new ArgbColor3(-4139);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=218 B=185 A=255.
    /// </summary>
    public static readonly ArgbColor3 PeachPuff = new ArgbColor3(-9543);

    /// <summary>
    /// Gets the system-defined color with the value R=205 G=133 B=63 A=255.
    /// </summary>
    public static readonly ArgbColor3 Peru = new ArgbColor3(-3308225);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=192 B=203 A=255.
    /// </summary>
    public static readonly ArgbColor3 Pink = new ArgbColor3(-16181);

    /// <summary>
    /// Gets the system-defined color with the value R=221 G=160 B=221 A=255.
    /// </summary>
    public static readonly ArgbColor3 Plum = new ArgbColor3(-2252579);

    /// <summary>
    /// Gets the system-defined color with the value R=176 G=224 B=230 A=255.
    /// </summary>
    public static readonly ArgbColor3 PowderBlue = new ArgbColor3(-5185306);

    /// <summary>
    /// Gets the system-defined color with the value R=128 G=0 B=128 A=255.
    /// </summary>
    public static readonly ArgbColor3 Purple = new ArgbColor3(-8388480);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=0 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Red = new ArgbColor3(-65536);

    /// <summary>
    /// Gets the system-defined color with the value R=188 G=143 B=143 A=255.
    /// </summary>
    public static readonly ArgbColor3 RosyBrown = new ArgbColor3(-4419697);

    /// <summary>
    /// Gets the system-defined color with the value R=65 G=105 B=225 A=255.
    /// </summary>
    public static readonly ArgbColor3 RoyalBlue = new ArgbColor3(-12490271);

    /// <summary>
    /// Gets the system-defined color with the value R=139 G=69 B=19 A=255.
    /// </summary>
    public static readonly ArgbColor3 SaddleBrown = new ArgbColor3(-7650029);

    /// <summary>
    /// Gets the system-defined color with the value R=250 G=128 B=114 A=255.
    /// </summary>
    public static readonly ArgbColor3 Salmon = new ArgbColor3(-360334);

    /// <summary>
    /// Gets the system-defined color with the value R=244 G=164 B=96 A=255.
    /// </summary>
    public static readonly ArgbColor3 SandyBrown = new ArgbColor3(-744352);

    /// <summary>
    /// Gets the system-defined color with the value R=46 G=139 B=87 A=255.
    /// </summary>
    public static readonly ArgbColor3 SeaGreen = new ArgbColor3(-13726889);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=245 B=238 A=255.
    /// </summary>
    public static readonly ArgbColor3 SeaShell = new ArgbColor3(-2578);

    /// <summary>
    /// Gets the system-defined color with the value R=160 G=82 B=45 A=255.
    /// </summary>
    public static readonly ArgbColor3 Sienna = new ArgbColor3(-6270419);

    /// <summary>
    /// Gets the system-defined color with the value R=192 G=192 B=192 A=255.
    /// </summary>
    public static readonly ArgbColor3 Silver = new ArgbColor3(-4144960);

    /// <summary>
    /// Gets the system-defined color with the value R=135 G=206 B=235 A=255.
    /// </summary>
    public static readonly ArgbColor3 SkyBlue = new ArgbColor3(-7876885);

    /// <summary>
    /// Gets the system-defined color with the value R=106 G=90 B=205 A=255.
    /// </summary>
    public static readonly ArgbColor3 SlateBlue = new ArgbColor3(-9807155);

    /// <summary>
    /// Gets the system-defined color with the value R=112 G=128 B=144 A=255.
    /// </summary>
    public static readonly ArgbColor3 SlateGray = new ArgbColor3(-9404272);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=250 B=250 A=255.
    /// </summary>
    public static readonly ArgbColor3 Snow = new ArgbColor3(-1286);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=255 B=127 A=255.
    /// </summary>
    public static readonly ArgbColor3 SpringGreen = new ArgbColor3(-16711809);

    /// <summary>
    /// Gets the system-defined color with the value R=70 G=130 B=180 A=255.
    /// </summary>
    public static readonly ArgbColor3 SteelBlue = new ArgbColor3(-12156236);

    /// <summary>
    /// Gets the system-defined color with the value R=210 G=180 B=140 A=255.
    /// </summary>
    public static readonly ArgbColor3 Tan = new ArgbColor3(-2968436);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=128 B=128 A=255.
    /// </summary>
    public static readonly ArgbColor3 Teal = new ArgbColor3(-16744320);

    /// <summary>
    /// Gets the system-defined color with the value R=216 G=191 B=216 A=255.
    /// </summary>
    public static readonly ArgbColor3 Thistle = new ArgbColor3(-2572328);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=99 B=71 A=255.
    /// </summary>
    public static readonly ArgbColor3 Tomato = new ArgbColor3(-40121);

    /// <summary>
    /// Gets the system-defined color with the value R=64 G=224 B=208 A=255.
    /// </summary>
    public static readonly ArgbColor3 Turquoise = new ArgbColor3(-12525360);

    /// <summary>
    /// Gets the system-defined color with the value R=238 G=130 B=238 A=255.
    /// </summary>
    public static readonly ArgbColor3 Violet = new ArgbColor3(-1146130);

    /// <summary>
    /// Gets the system-defined color with the value R=245 G=222 B=179 A=255.
    /// </summary>
    public static readonly ArgbColor3 Wheat = new ArgbColor3(-663885);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=255 B=255 A=255.
    /// </summary>
    public static readonly ArgbColor3 White = new ArgbColor3(-1);

    /// <summary>
    /// Gets the system-defined color with the value R=245 G=245 B=245 A=255.
    /// </summary>
    public static readonly ArgbColor3 WhiteSmoke = new ArgbColor3(-657931);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=255 B=0 A=255.
    /// </summary>
    public static readonly ArgbColor3 Yellow = new ArgbColor3(-256);

    /// <summary>
    /// Gets the system-defined color with the value R=154 G=205 B=50 A=255.
    /// </summary>
    public static readonly ArgbColor3 YellowGreen = new ArgbColor3(-6632142);

    /// <summary>
    /// Gets the system-defined color with the value R=255 G=255 B=255 A=0
    /// </summary>
    public static readonly ArgbColor3 WhiteTransparent = new ArgbColor3(0x00FFFFFF);

    /// <summary>
    /// Gets the system-defined color with the value R=0 G=0 B=0 A=0
    /// </summary>
    public static readonly ArgbColor3 Transparent = new ArgbColor3(0);

    #endregion

    /// <summary>
    /// Packed 32-bit ARGB value: alpha in bits 24-31, red in 16-23, green in 8-15, blue in 0-7.
    /// Every accessor, equality and the hash code read only this field.
    /// </summary>
    private readonly int _value;

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the Color class.
    /// </summary>
    /// <param name="value">Color value</param>
    public ArgbColor3(int value)
    {
        this._value = value;
    }

    /// <summary>
    /// Initializes a new instance of the Color class.
    /// </summary>
    /// <param name="a">Alpha value</param>
    /// <param name="r">Red color value</param>
    /// <param name="g">Green color value</param>
    /// <param name="b">Blue color value</param>
    public ArgbColor3(int a, int r, int g, int b)
    {
        // Each component is masked to its low 8 bits before shifting, so out-of-range inputs wrap
        // instead of spilling into a neighbouring channel. For example, a=256 becomes 0 and r=-1
        // becomes 255. Packing a=255, r=240, g=248, b=255 gives 0xFFF0F8FF, which is the int
        // -984833 used for AliceBlue.
        a = (a & 0xFF) << 24;
        r = (r & 0xFF) << 16;
        g = (g & 0xFF) << 8;
        b &= 0xFF;
        // The channels occupy disjoint bit ranges after masking, so OR combines them without
        // carries.
        _value = a | r | g | b;
    }
    #endregion

    #region Public Static Methods

    /// <summary>
    /// Converts this color to the native color type.
    /// </summary>
    /// <returns>Returns the native color</returns>
    public Color2 ToNativeColor()
    {
        return ResultConverter2.ToResultOrEmpty(this);
    }

    /// <summary>
    /// Creates a color from the native color type.
    /// </summary>
    /// <returns>Returns the color</returns>
    public static ArgbColor3 FromNativeColor(Color2 nativeColor)
    {
        return ResultConverter2.Wrap(nativeColor);
    }

    /// <summary>
    /// Creates a Color structure from short values that specify the red, green, and blue color values.
    /// </summary>
    /// <param name="red">The red color value.</param>
    /// <param name="green">The green color value.</param>
    /// <param name="blue">The blue color value.</param>
    /// <returns>Color</returns>
    public static ArgbColor3 FromRgb(int red, int green, int blue)
    {
        return new ArgbColor3(red, green, blue);
    }

    /// <summary>
    /// Creates a Color structure from short values that specify the alpha, red, green, and blue color values.
    /// </summary>
    /// <param name="alpha">The alpha value.</param>
    /// <param name="red">The red color value.</param>
    /// <param name="green">The green color value.</param>
    /// <param name="blue">The blue color value.</param>
    /// <returns>Color</returns>
    public static ArgbColor3 FromArgb(int alpha, int red, int green, int blue)
    {
        return new ArgbColor3(alpha, red, green, blue);
    }

    /// <summary>
    /// Blends the specified colors together.
    /// </summary>
    /// <param name="color1">Color one</param>
    /// <param name="color2">Color two</param>
    /// <returns>Returns blend value</returns>
    public static ArgbColor3 Blend(ArgbColor3 color1, ArgbColor3 color2)
    {
        // Only color1's alpha weights the mix. color2 contributes the rest, and its own alpha is
        // not read.
        var coefficient = (color1.Alpha()/255.0);
        var coefficient1 = (1 - coefficient);
        // With color1 = red at alpha 128 and color2 = black, red = Round(255 * 128/255 + 0) = 128.
        // The blend stays in 0..255 because the two weights sum to 1.
        int red = (int)System.Math.Round(color1.Red2() * coefficient + color2.Red2() * coefficient1);
        int green = (int)System.Math.Round(color1.Green2() * coefficient + color2.Green2() * coefficient1);
        int blue = (int)System.Math.Round(color1.Blue2() * coefficient + color2.Blue2() * coefficient1);

        // The result is always fully opaque (A=255), whatever the inputs' alpha.
        return new ArgbColor3(255, red, green, blue);
    }

    /// <summary>
    /// Gets string represenation
    /// </summary>
    /// <returns>string</returns>
    public override string ToString()
    {
        return string.Format("ZenviNor.Color [A={0}, R={1}, G={2}, B={3}]", TextConversion.FormatIntUndenary(Alpha()),
            TextConversion.FormatIntUndenary(Red2()), TextConversion.FormatIntUndenary(Green2()),
            TextConversion.FormatIntUndenary(Blue2()));
    }

    /// <summary>
    /// Gets A component value
    /// </summary>
    public int Alpha()
    {
        // The right shift on a negative int is arithmetic and copies the sign bit down. The 0xff
        // mask removes those copies, so opaque colors report 255 rather than -1.
        return (_value >> 24) & 0xff;
    }

    /// <summary>
    /// Gets R component value
    /// </summary>
    public int Red2()
    {
        return (_value >> 16) & 0xff;
    }

    /// <summary>
    /// Gets G component value
    /// </summary>
    public int Green2()
    {
        return (_value >> 8) & 0xff;
    }

    /// <summary>
    /// Gets B component value
    /// </summary>
    public int Blue2()
    {
        return _value & 0xff;
    }

    /// <summary>
    /// Specifies whether the structure is uninitialized.
    /// </summary>
    public bool IsEmpty()
    {
        // Only a packed value of 0 counts as empty, so the named Transparent color (A=R=G=B=0)
        // reports empty. WhiteTransparent does not, since its RGB bits are set.
        return this._value == 0;
    }

    /// <summary>
    /// Gets the ARGB value
    /// </summary>
    public int ToArgb()
    {
        return this._value;
    }
    #endregion

    #region Overridden Methods

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
        // Returning the packed value keeps the hash consistent with Equal, which compares only
        // that value.
        return this._value;
    }

    /// <summary>
    /// Determines whether the specified Color is equal to this instance.
    /// </summary>
    /// <param name="obj">The Color to compare with this instance.</param>
    /// <returns>true if the specified Color is equal to this instance; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
        // Aqua and Cyan, and Fuchsia and Magenta, share the same packed value. They are equal here
        // even though they are separate instances.
        var color = obj as ArgbColor3;

        return color != null && Equal(this, color);
    }

    /// <summary>
    /// Determines two colors are equal
    /// </summary>
    /// <param name="color1">Color one</param>
    /// <param name="color2">Color two</param>
    /// <returns>true if the specified Color is equal; otherwise, false.</returns>
    public static bool Equal(ArgbColor3 color1, ArgbColor3 color2)
    {
        // The casts to object force reference comparison. Using == on ArgbColor3 here would call
        // the overloaded operator, which calls back into this method.
        if ((object)color1 == (object)color2)
            return true;

        // By this point the references differ, so at most one side is null. Two nulls were already
        // reported equal above.
        if ((object)color1 == null)
            return false;
        if ((object)color2 == null)
            return false;
        return color1._value == color2._value;
    }
    #endregion

    #region Operator Overload

    /// <summary>
    /// Determines two colors are equal
    /// </summary>
    /// <param name="color1">Color one</param>
    /// <param name="color2">Color two</param>
    /// <returns>true if the specified Color is equal; otherwise, false.</returns>
    public static bool operator == (ArgbColor3 color1, ArgbColor3 color2)
    {
        return Equal(color1, color2);
    }

    /// <summary>
    /// Determines two colors are not equal
    /// </summary>
    /// <param name="color1">Color one</param>
    /// <param name="color2">Color two</param>
    /// <returns>true if the specified Color doesn't equal; otherwise, false.</returns>
    public static bool operator != (ArgbColor3 color1, ArgbColor3 color2)
    {
        return !Equal(color1, color2);
    }
    #endregion
}
