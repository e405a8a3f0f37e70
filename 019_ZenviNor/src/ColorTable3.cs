/*
 * Maps KnownColor values to a display name and a packed 32-bit ARGB integer, held in two static
 * dictionaries that the static constructor fills once. The constructor creates both dictionaries,
 * then FillValues stores literal ARGB integers and FillNames stores strings fetched from
 * ResourceStrings2 by numeric key. After that, GetArgb and GetName only read. A color missing from
 * a table gives 0 or null rather than an exception. Nothing in the class writes to the
 * dictionaries after construction, so callers see the same contents for the life of the process.
 */
using ZenviNor;
using System.Collections.Generic;

/// <summary>
/// Static class, so there are no instances. The first access to any member triggers the static
/// constructor, which means both tables are full before any lookup runs.
/// </summary>
internal static class ColorTable3
{
    /// <summary>
    /// Values are whatever ResourceStrings2.GetString returned for each key. If that lookup ever
    /// yields null, GetName's result would look the same as for a color that has no entry.
    /// </summary>
    private static readonly Dictionary<KnownColor, string> ColorNames;
    /// <summary>
    /// Values are packed ARGB with alpha in the top byte, then red, green and blue. Opaque colors
    /// therefore have the sign bit set and read as negative ints; for example, Red is -65536, which
    /// is 0xFFFF0000.
    /// </summary>
    private static readonly Dictionary<KnownColor, int> ColorValues;

    /// <summary>
    /// Returns 0 for a color not in the table. No stored entry is 0 (Transparent is 16777215,
    /// 0x00FFFFFF), so 0 here always means "not found", even though 0 would also decode as fully
    /// transparent black.
    /// </summary>
    public static int GetArgb(KnownColor a)
    {
        int b;
        // TryGetValue avoids the KeyNotFoundException an indexer read would throw. On a miss it
        // leaves b at its default, but the early return makes the 0 explicit anyway.
        if (!ColorValues.TryGetValue(a, out b))
            return 0;
        return b;
    }

    /// <summary>
    /// Returns null for a color without a name entry, so callers must check for null before using
    /// the string.
    /// </summary>
    public static string GetName(KnownColor a)
    {
        string b;
        // Same miss handling as GetArgb, with null in place of 0.
        if (!ColorNames.TryGetValue(a, out b))
            return null;
        return b;
    }

    /// <summary>
    /// Runs once, before the first use of any member. If anything inside throws, for instance a
    /// ResourceStrings2 lookup, the type is left unusable and every later access throws
    /// TypeInitializationException.
    /// </summary>
    static ColorTable3()
    {
        // Both dictionaries must exist before the fill methods run; otherwise the first indexer
        // assignment would throw NullReferenceException inside the static constructor.
        ColorNames = new Dictionary<KnownColor, string>();
        ColorValues = new Dictionary<KnownColor, int>();
        // The two fills do not depend on each other. Swapping them changes nothing visible,
        // because a failure in either one aborts the whole static constructor.
        FillValues();
        FillNames();
    }

    /// <summary>
    /// Uses indexer assignment, so a key written twice keeps the last value instead of throwing as
    /// Dictionary.Add would. Every name is a separate ResourceStrings2 lookup, and all of them run
    /// during type initialization, so that cost falls on the first use of the class.
    /// </summary>
    private static void FillNames()
    {
        // Each numeric argument is only a key passed to ResourceStrings2; the resulting string is
        // decided there, not here.
        ColorNames[KnownColor.Transparent] = ResourceStrings2.GetString(-923418699);
        ColorNames[KnownColor.AliceBlue] = ResourceStrings2.GetString(-923418749);
        ColorNames[KnownColor.AntiqueWhite] = ResourceStrings2.GetString(-923418733);
        ColorNames[KnownColor.Aqua] = ResourceStrings2.GetString(-923418784);
        ColorNames[KnownColor.Aquamarine] = ResourceStrings2.GetString(-923418763);
        ColorNames[KnownColor.Azure] = ResourceStrings2.GetString(-923418812);
        ColorNames[KnownColor.Beige] = ResourceStrings2.GetString(-923418808);
        ColorNames[KnownColor.Bisque] = ResourceStrings2.GetString(-923418788);
        ColorNames[KnownColor.Black] = ResourceStrings2.GetString(-923434344);
        ColorNames[KnownColor.BlanchedAlmond] = ResourceStrings2.GetString(-923418833);
        ColorNames[KnownColor.Blue] = ResourceStrings2.GetString(-923456987);
        ColorNames[KnownColor.BlueViolet] = ResourceStrings2.GetString(-923418822);
        ColorNames[KnownColor.Brown] = ResourceStrings2.GetString(-923418871);
        ColorNames[KnownColor.BurlyWood] = ResourceStrings2.GetString(-923418851);
        ColorNames[KnownColor.CadetBlue] = ResourceStrings2.GetString(-923422483);
        ColorNames[KnownColor.Chartreuse] = ResourceStrings2.GetString(-923422467);
        ColorNames[KnownColor.Chocolate] = ResourceStrings2.GetString(-923422516);
        ColorNames[KnownColor.Coral] = ResourceStrings2.GetString(-923422500);
        ColorNames[KnownColor.CornflowerBlue] = ResourceStrings2.GetString(-923422560);
        ColorNames[KnownColor.Cornsilk] = ResourceStrings2.GetString(-923422533);
        ColorNames[KnownColor.Crimson] = ResourceStrings2.GetString(-923422580);
        // Cyan gets its own name entry, although its ARGB value equals Aqua's. Only GetName can
        // tell the two keys apart.
        ColorNames[KnownColor.Cyan] = ResourceStrings2.GetString(-923434388);
        ColorNames[KnownColor.DarkBlue] = ResourceStrings2.GetString(-923422562);
        ColorNames[KnownColor.DarkCyan] = ResourceStrings2.GetString(-923422609);
        ColorNames[KnownColor.DarkGoldenrod] = ResourceStrings2.GetString(-923422608);
        ColorNames[KnownColor.DarkGray] = ResourceStrings2.GetString(-923422644);
        ColorNames[KnownColor.DarkGreen] = ResourceStrings2.GetString(-923422627);
        ColorNames[KnownColor.DarkKhaki] = ResourceStrings2.GetString(-923422675);
        ColorNames[KnownColor.DarkMagenta] = ResourceStrings2.GetString(-923422659);
        ColorNames[KnownColor.DarkOliveGreen] = ResourceStrings2.GetString(-923422709);
        ColorNames[KnownColor.DarkOrange] = ResourceStrings2.GetString(-923422234);
        ColorNames[KnownColor.DarkOrchid] = ResourceStrings2.GetString(-923422219);
        ColorNames[KnownColor.DarkRed] = ResourceStrings2.GetString(-923422268);
        ColorNames[KnownColor.DarkSalmon] = ResourceStrings2.GetString(-923422250);
        ColorNames[KnownColor.DarkSeaGreen] = ResourceStrings2.GetString(-923422299);
        ColorNames[KnownColor.DarkSlateBlue] = ResourceStrings2.GetString(-923422286);
        ColorNames[KnownColor.DarkSlateGray] = ResourceStrings2.GetString(-923422322);
        ColorNames[KnownColor.DarkTurquoise] = ResourceStrings2.GetString(-923422310);
        ColorNames[KnownColor.DarkViolet] = ResourceStrings2.GetString(-923422346);
        ColorNames[KnownColor.DeepPink] = ResourceStrings2.GetString(-923422395);
        ColorNames[KnownColor.DeepSkyBlue] = ResourceStrings2.GetString(-923422378);
        ColorNames[KnownColor.DimGray] = ResourceStrings2.GetString(-923422428);
        ColorNames[KnownColor.DodgerBlue] = ResourceStrings2.GetString(-923422410);
        ColorNames[KnownColor.Firebrick] = ResourceStrings2.GetString(-923422459);
        ColorNames[KnownColor.FloralWhite] = ResourceStrings2.GetString(-923422443);
        ColorNames[KnownColor.ForestGreen] = ResourceStrings2.GetString(-923421981);
        ColorNames[KnownColor.Fuchsia] = ResourceStrings2.GetString(-923421967);
        ColorNames[KnownColor.Gainsboro] = ResourceStrings2.GetString(-923422013);
        ColorNames[KnownColor.GhostWhite] = ResourceStrings2.GetString(-923421997);
        ColorNames[KnownColor.Gold] = ResourceStrings2.GetString(-923422046);
        ColorNames[KnownColor.Goldenrod] = ResourceStrings2.GetString(-923422025);
        ColorNames[KnownColor.Gray] = ResourceStrings2.GetString(-923422073);
        ColorNames[KnownColor.Green] = ResourceStrings2.GetString(-923456717);
        ColorNames[KnownColor.GreenYellow] = ResourceStrings2.GetString(-923422068);
        ColorNames[KnownColor.Honeydew] = ResourceStrings2.GetString(-923422054);
        ColorNames[KnownColor.HotPink] = ResourceStrings2.GetString(-923422101);
        ColorNames[KnownColor.IndianRed] = ResourceStrings2.GetString(-923422083);
        ColorNames[KnownColor.Indigo] = ResourceStrings2.GetString(-923422131);
        ColorNames[KnownColor.Ivory] = ResourceStrings2.GetString(-923422128);
        ColorNames[KnownColor.Khaki] = ResourceStrings2.GetString(-923422172);
        ColorNames[KnownColor.Lavender] = ResourceStrings2.GetString(-923422168);
        ColorNames[KnownColor.LavenderBlush] = ResourceStrings2.GetString(-923422151);
        ColorNames[KnownColor.LawnGreen] = ResourceStrings2.GetString(-923422187);
        ColorNames[KnownColor.LemonChiffon] = ResourceStrings2.GetString(-923421723);
        ColorNames[KnownColor.LightBlue] = ResourceStrings2.GetString(-923421710);
        ColorNames[KnownColor.LightCoral] = ResourceStrings2.GetString(-923421758);
        ColorNames[KnownColor.LightCyan] = ResourceStrings2.GetString(-923421743);
        ColorNames[KnownColor.LightGoldenrodYellow] = ResourceStrings2.GetString(-923421791);
        // Entries here and in FillValues follow the same color order, which makes a missing or
        // extra color in one table easy to spot by comparing the two lists.
        ColorNames[KnownColor.LightGray] = ResourceStrings2.GetString(-923323619);
        ColorNames[KnownColor.LightGreen] = ResourceStrings2.GetString(-923421818);
        ColorNames[KnownColor.LightPink] = ResourceStrings2.GetString(-923421803);
        ColorNames[KnownColor.LightSalmon] = ResourceStrings2.GetString(-923421851);
        ColorNames[KnownColor.LightSeaGreen] = ResourceStrings2.GetString(-923421837);
        ColorNames[KnownColor.LightSkyBlue] = ResourceStrings2.GetString(-923421873);
        ColorNames[KnownColor.LightSlateGray] = ResourceStrings2.GetString(-923421860);
        ColorNames[KnownColor.LightSteelBlue] = ResourceStrings2.GetString(-923421897);
        ColorNames[KnownColor.LightYellow] = ResourceStrings2.GetString(-923421950);
        ColorNames[KnownColor.Lime] = ResourceStrings2.GetString(-923421936);
        ColorNames[KnownColor.LimeGreen] = ResourceStrings2.GetString(-923421467);
        ColorNames[KnownColor.Linen] = ResourceStrings2.GetString(-923421451);
        // Magenta pairs with Fuchsia the same way Cyan pairs with Aqua: shared ARGB value,
        // separate name lookup.
        ColorNames[KnownColor.Magenta] = ResourceStrings2.GetString(-923434383);
        ColorNames[KnownColor.Maroon] = ResourceStrings2.GetString(-923421447);
        ColorNames[KnownColor.MediumAquamarine] = ResourceStrings2.GetString(-923421492);
        ColorNames[KnownColor.MediumBlue] = ResourceStrings2.GetString(-923421531);
        ColorNames[KnownColor.MediumOrchid] = ResourceStrings2.GetString(-923421516);
        ColorNames[KnownColor.MediumPurple] = ResourceStrings2.GetString(-923421567);
        ColorNames[KnownColor.MediumSeaGreen] = ResourceStrings2.GetString(-923421538);
        ColorNames[KnownColor.MediumSlateBlue] = ResourceStrings2.GetString(-923421591);
        ColorNames[KnownColor.MediumSpringGreen] = ResourceStrings2.GetString(-923421629);
        ColorNames[KnownColor.MediumTurquoise] = ResourceStrings2.GetString(-923421605);
        ColorNames[KnownColor.MediumVioletRed] = ResourceStrings2.GetString(-923421643);
        ColorNames[KnownColor.MidnightBlue] = ResourceStrings2.GetString(-923421681);
        ColorNames[KnownColor.MintCream] = ResourceStrings2.GetString(-923421668);
        ColorNames[KnownColor.MistyRose] = ResourceStrings2.GetString(-923421204);
        ColorNames[KnownColor.Moccasin] = ResourceStrings2.GetString(-923421188);
        ColorNames[KnownColor.NavajoWhite] = ResourceStrings2.GetString(-923421235);
        ColorNames[KnownColor.Navy] = ResourceStrings2.GetString(-923421221);
        ColorNames[KnownColor.OldLace] = ResourceStrings2.GetString(-923421280);
        ColorNames[KnownColor.Olive] = ResourceStrings2.GetString(-923421262);
        ColorNames[KnownColor.OliveDrab] = ResourceStrings2.GetString(-923421306);
        ColorNames[KnownColor.Orange] = ResourceStrings2.GetString(-923421290);
        ColorNames[KnownColor.OrangeRed] = ResourceStrings2.GetString(-923421287);
        ColorNames[KnownColor.Orchid] = ResourceStrings2.GetString(-923421335);
        ColorNames[KnownColor.PaleGoldenrod] = ResourceStrings2.GetString(-923421316);
        ColorNames[KnownColor.PaleGreen] = ResourceStrings2.GetString(-923421368);
        ColorNames[KnownColor.PaleTurquoise] = ResourceStrings2.GetString(-923421352);
        ColorNames[KnownColor.PaleVioletRed] = ResourceStrings2.GetString(-923421388);
        ColorNames[KnownColor.PapayaWhip] = ResourceStrings2.GetString(-923421440);
        ColorNames[KnownColor.PeachPuff] = ResourceStrings2.GetString(-923421409);
        ColorNames[KnownColor.Peru] = ResourceStrings2.GetString(-923420945);
        ColorNames[KnownColor.Pink] = ResourceStrings2.GetString(-923420940);
        ColorNames[KnownColor.Plum] = ResourceStrings2.GetString(-923420935);
        ColorNames[KnownColor.PowderBlue] = ResourceStrings2.GetString(-923420978);
        ColorNames[KnownColor.Purple] = ResourceStrings2.GetString(-923420963);
        ColorNames[KnownColor.Red] = ResourceStrings2.GetString(-923456141);
        ColorNames[KnownColor.RosyBrown] = ResourceStrings2.GetString(-923421024);
        ColorNames[KnownColor.RoyalBlue] = ResourceStrings2.GetString(-923421008);
        ColorNames[KnownColor.SaddleBrown] = ResourceStrings2.GetString(-923421056);
        ColorNames[KnownColor.Salmon] = ResourceStrings2.GetString(-923421026);
        ColorNames[KnownColor.SandyBrown] = ResourceStrings2.GetString(-923421087);
        ColorNames[KnownColor.SeaGreen] = ResourceStrings2.GetString(-923421072);
        ColorNames[KnownColor.SeaShell] = ResourceStrings2.GetString(-923421119);
        ColorNames[KnownColor.Sienna] = ResourceStrings2.GetString(-923421102);
        ColorNames[KnownColor.Silver] = ResourceStrings2.GetString(-923421147);
        ColorNames[KnownColor.SkyBlue] = ResourceStrings2.GetString(-923421144);
        ColorNames[KnownColor.SlateBlue] = ResourceStrings2.GetString(-923421126);
        ColorNames[KnownColor.SlateGray] = ResourceStrings2.GetString(-923421174);
        ColorNames[KnownColor.Snow] = ResourceStrings2.GetString(-923421158);
        ColorNames[KnownColor.SpringGreen] = ResourceStrings2.GetString(-923420689);
        ColorNames[KnownColor.SteelBlue] = ResourceStrings2.GetString(-923420675);
        ColorNames[KnownColor.Tan] = ResourceStrings2.GetString(-923420723);
        ColorNames[KnownColor.Teal] = ResourceStrings2.GetString(-923420717);
        ColorNames[KnownColor.Thistle] = ResourceStrings2.GetString(-923420712);
        ColorNames[KnownColor.Tomato] = ResourceStrings2.GetString(-923420758);
        ColorNames[KnownColor.Turquoise] = ResourceStrings2.GetString(-923420739);
        ColorNames[KnownColor.Violet] = ResourceStrings2.GetString(-923420787);
        ColorNames[KnownColor.Wheat] = ResourceStrings2.GetString(-923420784);
        ColorNames[KnownColor.White] = ResourceStrings2.GetString(-923434429);
        ColorNames[KnownColor.WhiteSmoke] = ResourceStrings2.GetString(-923420828);
        ColorNames[KnownColor.Yellow] = ResourceStrings2.GetString(-923434409);
        // Last name entry; when adding a color, add it here and in FillValues so neither lookup
        // returns its miss value.
        ColorNames[KnownColor.YellowGreen] = ResourceStrings2.GetString(-923420813);
    }

    /// <summary>
    /// Each value is a signed 32-bit ARGB int written in decimal. To read one, convert it to hex:
    /// -16777216 becomes 0xFF000000, which is alpha 255 with red, green and blue all 0 (Black).
    /// </summary>
    private static void FillValues()
    {
        // 16777215 is 0x00FFFFFF: alpha 0 with red, green and blue all 255. It is the only
        // positive entry, because it is the only color whose alpha byte is below 0x80.
        ColorValues[KnownColor.Transparent] = 16777215;
        ColorValues[KnownColor.AliceBlue] = -984833;
        ColorValues[KnownColor.AntiqueWhite] = -332841;
        ColorValues[KnownColor.Aqua] = -16711681;
        ColorValues[KnownColor.Aquamarine] = -8388652;
        ColorValues[KnownColor.Azure] = -983041;
        ColorValues[KnownColor.Beige] = -657956;
        ColorValues[KnownColor.Bisque] = -6972;
        ColorValues[KnownColor.Black] = -16777216;
        ColorValues[KnownColor.BlanchedAlmond] = -5171;
        // -16776961 is 0xFF0000FF: opaque, with only the blue byte set.
        ColorValues[KnownColor.Blue] = -16776961;
        ColorValues[KnownColor.BlueViolet] = -7722014;
        ColorValues[KnownColor.Brown] = -5952982;
        ColorValues[KnownColor.BurlyWood] = -2180985;
        ColorValues[KnownColor.CadetBlue] = -10510688;
        ColorValues[KnownColor.Chartreuse] = -8388864;
        ColorValues[KnownColor.Chocolate] = -2987746;
        ColorValues[KnownColor.Coral] = -32944;
        ColorValues[KnownColor.CornflowerBlue] = -10185235;
        ColorValues[KnownColor.Cornsilk] = -1828;
        ColorValues[KnownColor.Crimson] = -2354116;
        // Same value as Aqua (-16711681, 0xFF00FFFF), so GetArgb returns identical results for
        // these two keys.
        ColorValues[KnownColor.Cyan] = -16711681;
        ColorValues[KnownColor.DarkBlue] = -16777077;
        ColorValues[KnownColor.DarkCyan] = -16741493;
        ColorValues[KnownColor.DarkGoldenrod] = -4684277;
        ColorValues[KnownColor.DarkGray] = -5658199;
        ColorValues[KnownColor.DarkGreen] = -16751616;
        ColorValues[KnownColor.DarkKhaki] = -4343957;
        ColorValues[KnownColor.DarkMagenta] = -7667573;
        ColorValues[KnownColor.DarkOliveGreen] = -11179217;
        ColorValues[KnownColor.DarkOrange] = -29696;
        ColorValues[KnownColor.DarkOrchid] = -6737204;
        ColorValues[KnownColor.DarkRed] = -7667712;
        ColorValues[KnownColor.DarkSalmon] = -1468806;
        ColorValues[KnownColor.DarkSeaGreen] = -7357301;
        ColorValues[KnownColor.DarkSlateBlue] = -12042869;
        ColorValues[KnownColor.DarkSlateGray] = -13676721;
        ColorValues[KnownColor.DarkTurquoise] = -16724271;
        ColorValues[KnownColor.DarkViolet] = -7077677;
        ColorValues[KnownColor.DeepPink] = -60269;
        ColorValues[KnownColor.DeepSkyBlue] = -16728065;
        ColorValues[KnownColor.DimGray] = -9868951;
        ColorValues[KnownColor.DodgerBlue] = -14774017;
        ColorValues[KnownColor.Firebrick] = -5103070;
        ColorValues[KnownColor.FloralWhite] = -1296;
        ColorValues[KnownColor.ForestGreen] = -14513374;
        ColorValues[KnownColor.Fuchsia] = -65281;
        ColorValues[KnownColor.Gainsboro] = -2302756;
        ColorValues[KnownColor.GhostWhite] = -460545;
        ColorValues[KnownColor.Gold] = -10496;
        ColorValues[KnownColor.Goldenrod] = -2448096;
        // -8355712 is 0xFF808080, because -16777216 + 0x808080 (8421504) = -8355712; all three
        // channels are 128.
        ColorValues[KnownColor.Gray] = -8355712;
        // -16744448 is 0xFF008000, green at 128. Pure green at 255 is Lime, -16711936
        // (0xFF00FF00).
        ColorValues[KnownColor.Green] = -16744448;
        ColorValues[KnownColor.GreenYellow] = -5374161;
        ColorValues[KnownColor.Honeydew] = -983056;
        ColorValues[KnownColor.HotPink] = -38476;
        ColorValues[KnownColor.IndianRed] = -3318692;
        ColorValues[KnownColor.Indigo] = -11861886;
        // -16 is 0xFFFFFFF0. Small negative values sit close to White (-1), because only the low
        // bytes differ from 0xFF.
        ColorValues[KnownColor.Ivory] = -16;
        ColorValues[KnownColor.Khaki] = -989556;
        ColorValues[KnownColor.Lavender] = -1644806;
        ColorValues[KnownColor.LavenderBlush] = -3851;
        ColorValues[KnownColor.LawnGreen] = -8586240;
        ColorValues[KnownColor.LemonChiffon] = -1331;
        ColorValues[KnownColor.LightBlue] = -5383962;
        ColorValues[KnownColor.LightCoral] = -1015680;
        ColorValues[KnownColor.LightCyan] = -2031617;
        ColorValues[KnownColor.LightGoldenrodYellow] = -329006;
        ColorValues[KnownColor.LightGray] = -2894893;
        ColorValues[KnownColor.LightGreen] = -7278960;
        ColorValues[KnownColor.LightPink] = -18751;
        ColorValues[KnownColor.LightSalmon] = -24454;
        ColorValues[KnownColor.LightSeaGreen] = -14634326;
        ColorValues[KnownColor.LightSkyBlue] = -7876870;
        ColorValues[KnownColor.LightSlateGray] = -8943463;
        ColorValues[KnownColor.LightSteelBlue] = -5192482;
        ColorValues[KnownColor.LightYellow] = -32;
        ColorValues[KnownColor.Lime] = -16711936;
        ColorValues[KnownColor.LimeGreen] = -13447886;
        ColorValues[KnownColor.Linen] = -331546;
        // Same value as Fuchsia, -65281 (0xFFFF00FF): red and blue at 255, green at 0.
        ColorValues[KnownColor.Magenta] = -65281;
        ColorValues[KnownColor.Maroon] = -8388608;
        ColorValues[KnownColor.MediumAquamarine] = -10039894;
        ColorValues[KnownColor.MediumBlue] = -16777011;
        ColorValues[KnownColor.MediumOrchid] = -4565549;
        ColorValues[KnownColor.MediumPurple] = -7114533;
        ColorValues[KnownColor.MediumSeaGreen] = -12799119;
        ColorValues[KnownColor.MediumSlateBlue] = -8689426;
        ColorValues[KnownColor.MediumSpringGreen] = -16713062;
        ColorValues[KnownColor.MediumTurquoise] = -12004916;
        ColorValues[KnownColor.MediumVioletRed] = -3730043;
        ColorValues[KnownColor.MidnightBlue] = -15132304;
        ColorValues[KnownColor.MintCream] = -655366;
        ColorValues[KnownColor.MistyRose] = -6943;
        ColorValues[KnownColor.Moccasin] = -6987;
        ColorValues[KnownColor.NavajoWhite] = -8531;
        ColorValues[KnownColor.Navy] = -16777088;
        ColorValues[KnownColor.OldLace] = -133658;
        ColorValues[KnownColor.Olive] = -8355840;
        ColorValues[KnownColor.OliveDrab] = -9728477;
        ColorValues[KnownColor.Orange] = -23296;
        ColorValues[KnownColor.OrangeRed] = -47872;
        ColorValues[KnownColor.Orchid] = -2461482;
        ColorValues[KnownColor.PaleGoldenrod] = -1120086;
        ColorValues[KnownColor.PaleGreen] = -6751336;
        ColorValues[KnownColor.PaleTurquoise] = -5247250;
        ColorValues[KnownColor.PaleVioletRed] = -2396013;
        ColorValues[KnownColor.PapayaWhip] = -4139;
        ColorValues[KnownColor.PeachPuff] = -9543;
        ColorValues[KnownColor.Peru] = -3308225;
        ColorValues[KnownColor.Pink] = -16181;
        ColorValues[KnownColor.Plum] = -2252579;
        ColorValues[KnownColor.PowderBlue] = -5185306;
        ColorValues[KnownColor.Purple] = -8388480;
        // A channel is extracted with a shift and a mask. For red here, (-65536 >> 16) & 0xFF is
        // 255; the arithmetic shift keeps the sign, but the mask removes it.
        ColorValues[KnownColor.Red] = -65536;
        ColorValues[KnownColor.RosyBrown] = -4419697;
        ColorValues[KnownColor.RoyalBlue] = -12490271;
        ColorValues[KnownColor.SaddleBrown] = -7650029;
        ColorValues[KnownColor.Salmon] = -360334;
        ColorValues[KnownColor.SandyBrown] = -744352;
        ColorValues[KnownColor.SeaGreen] = -13726889;
        ColorValues[KnownColor.SeaShell] = -2578;
        ColorValues[KnownColor.Sienna] = -6270419;
        ColorValues[KnownColor.Silver] = -4144960;
        ColorValues[KnownColor.SkyBlue] = -7876885;
        ColorValues[KnownColor.SlateBlue] = -9807155;
        ColorValues[KnownColor.SlateGray] = -9404272;
        ColorValues[KnownColor.Snow] = -1286;
        ColorValues[KnownColor.SpringGreen] = -16711809;
        ColorValues[KnownColor.SteelBlue] = -12156236;
        ColorValues[KnownColor.Tan] = -2968436;
        ColorValues[KnownColor.Teal] = -16744320;
        ColorValues[KnownColor.Thistle] = -2572328;
        ColorValues[KnownColor.Tomato] = -40121;
        ColorValues[KnownColor.Turquoise] = -12525360;
        ColorValues[KnownColor.Violet] = -1146130;
        ColorValues[KnownColor.Wheat] = -663885;
        // -1 is 0xFFFFFFFF, every byte 255, which is opaque white.
        ColorValues[KnownColor.White] = -1;
        ColorValues[KnownColor.WhiteSmoke] = -657931;
        // -256 is 0xFFFFFF00: red and green at 255, blue at 0.
        ColorValues[KnownColor.Yellow] = -256;
        ColorValues[KnownColor.YellowGreen] = -6632142;
    }
}
