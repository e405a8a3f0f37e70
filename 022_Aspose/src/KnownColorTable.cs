/*
 * Maps each listed Aspose.PSD.KnownColor value to a packed 32-bit ARGB integer and to a name
 * string. The static constructor fills two dictionaries once, and after that the class only serves
 * lookups. GetArgb and GetName read those dictionaries with TryGetValue and fall back to 0 and
 * null for colors that have no entry. Names come from StringTable.DecodeString with integer keys
 * during initialization, so each name is decoded once rather than on every lookup. Both tables
 * list the same 141 colors in the same order, so a color has both a value and a name, or neither.
 */
using System.Collections.Generic;

/// <summary>
/// Static, so the two tables exist once per application domain; callers never construct it and
/// reach the data only through GetArgb and GetName.
/// </summary>
internal static class KnownColorTable
{
    /// <summary>
    /// Keyed by enum value and holding the string that StringTable.DecodeString produced for each
    /// listed color. Readonly fixes only the reference; the entries are added afterwards, inside
    /// the static constructor.
    /// </summary>
    private static readonly Dictionary<Aspose.PSD.KnownColor, string> Names;
    /// <summary>
    /// Each value packs one color into an int as 0xAARRGGBB: alpha in the top byte, then red, green
    /// and blue. An alpha of 0xFF sets the sign bit, so every opaque color is stored as a negative
    /// number.
    /// </summary>
    private static readonly Dictionary<Aspose.PSD.KnownColor, int> ArgbValues;

    /// <summary>
    /// The CLR runs this once, before the first access to either getter. If anything in it throws,
    /// the type stays unusable and every later access raises TypeInitializationException.
    /// </summary>
    static KnownColorTable()
    {
        // Both dictionaries must exist before the Initialize methods run, because those methods
        // index into the fields with no null check.
        Names = new Dictionary<Aspose.PSD.KnownColor, string>();
        ArgbValues = new Dictionary<Aspose.PSD.KnownColor, int>();
        // The two fill steps write to separate dictionaries, so swapping their order would not
        // change the result.
        InitializeArgbValues();
        InitializeNames();
    }

    /// <summary>
    /// Returns the packed ARGB value for the color. For example, Red gives -65536, which is
    /// 0xFFFF0000: alpha 255, red 255, green 0, blue 0.
    /// </summary>
    public static int GetArgb(Aspose.PSD.KnownColor color)
    {
        int value;
        // TryGetValue does a single hash lookup and avoids a KeyNotFoundException for enum values
        // that were never added.
        if (ArgbValues.TryGetValue(color, out value))
        {
            return value;
        }
        // No listed color is stored as 0; Transparent is 16777215, not 0. A 0 result therefore
        // marks an unlisted color, but it reads as fully transparent black if a caller uses it
        // directly as a color.
        return 0;
    }

    /// <summary>
    /// Returns the decoded name for the color, or null when the color has no entry. Callers that
    /// format, compare or hash the result have to handle that null.
    /// </summary>
    public static string GetName(Aspose.PSD.KnownColor color)
    {
        string value;
        if (Names.TryGetValue(color, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Fills Names with one entry per color through the indexer setter. A repeated key would
    /// overwrite the earlier entry instead of throwing, so a duplicated color would quietly keep
    /// only its last name.
    /// </summary>
    private static void InitializeNames()
    {
        // Each name comes from an integer key passed to StringTable.DecodeString. The keys are
        // opaque here and must stay paired with their color when entries are moved, added or
        // removed.
        Names[Aspose.PSD.KnownColor.Transparent] = StringTable.DecodeString(2109685305);
        Names[Aspose.PSD.KnownColor.AliceBlue] = StringTable.DecodeString(2109685295);
        Names[Aspose.PSD.KnownColor.AntiqueWhite] = StringTable.DecodeString(2109685343);
        Names[Aspose.PSD.KnownColor.Aqua] = StringTable.DecodeString(2109685362);
        Names[Aspose.PSD.KnownColor.Aquamarine] = StringTable.DecodeString(2109685369);
        Names[Aspose.PSD.KnownColor.Azure] = StringTable.DecodeString(2109685358);
        Names[Aspose.PSD.KnownColor.Beige] = StringTable.DecodeString(2109685146);
        Names[Aspose.PSD.KnownColor.Bisque] = StringTable.DecodeString(2109685126);
        Names[Aspose.PSD.KnownColor.Black] = StringTable.DecodeString(2109482976);
        Names[Aspose.PSD.KnownColor.BlanchedAlmond] = StringTable.DecodeString(2109685171);
        Names[Aspose.PSD.KnownColor.Blue] = StringTable.DecodeString(2109685156);
        Names[Aspose.PSD.KnownColor.BlueViolet] = StringTable.DecodeString(2109685203);
        Names[Aspose.PSD.KnownColor.Brown] = StringTable.DecodeString(2109685184);
        Names[Aspose.PSD.KnownColor.BurlyWood] = StringTable.DecodeString(2109685196);
        Names[Aspose.PSD.KnownColor.CadetBlue] = StringTable.DecodeString(2109685244);
        Names[Aspose.PSD.KnownColor.Chartreuse] = StringTable.DecodeString(2109685228);
        Names[Aspose.PSD.KnownColor.Chocolate] = StringTable.DecodeString(2109685021);
        Names[Aspose.PSD.KnownColor.Coral] = StringTable.DecodeString(2109685005);
        Names[Aspose.PSD.KnownColor.CornflowerBlue] = StringTable.DecodeString(2109685049);
        Names[Aspose.PSD.KnownColor.Cornsilk] = StringTable.DecodeString(2109685074);
        Names[Aspose.PSD.KnownColor.Crimson] = StringTable.DecodeString(2109685085);
        // Cyan gets its own name entry even though its ARGB value duplicates Aqua's, so GetName
        // still tells the two keys apart.
        Names[Aspose.PSD.KnownColor.Cyan] = StringTable.DecodeString(2109685071);
        Names[Aspose.PSD.KnownColor.DarkBlue] = StringTable.DecodeString(2109685114);
        Names[Aspose.PSD.KnownColor.DarkCyan] = StringTable.DecodeString(2109685093);
        Names[Aspose.PSD.KnownColor.DarkGoldenrod] = StringTable.DecodeString(2109684884);
        Names[Aspose.PSD.KnownColor.DarkGray] = StringTable.DecodeString(2109684872);
        Names[Aspose.PSD.KnownColor.DarkGreen] = StringTable.DecodeString(2109684923);
        Names[Aspose.PSD.KnownColor.DarkKhaki] = StringTable.DecodeString(2109684907);
        Names[Aspose.PSD.KnownColor.DarkMagenta] = StringTable.DecodeString(2109684955);
        Names[Aspose.PSD.KnownColor.DarkOliveGreen] = StringTable.DecodeString(2109684937);
        Names[Aspose.PSD.KnownColor.DarkOrange] = StringTable.DecodeString(2109684962);
        Names[Aspose.PSD.KnownColor.DarkOrchid] = StringTable.DecodeString(2109684755);
        Names[Aspose.PSD.KnownColor.DarkRed] = StringTable.DecodeString(2109684736);
        Names[Aspose.PSD.KnownColor.DarkSalmon] = StringTable.DecodeString(2109684786);
        Names[Aspose.PSD.KnownColor.DarkSeaGreen] = StringTable.DecodeString(2109684771);
        Names[Aspose.PSD.KnownColor.DarkSlateBlue] = StringTable.DecodeString(2109684822);
        Names[Aspose.PSD.KnownColor.DarkSlateGray] = StringTable.DecodeString(2109684810);
        Names[Aspose.PSD.KnownColor.DarkTurquoise] = StringTable.DecodeString(2109684862);
        Names[Aspose.PSD.KnownColor.DarkViolet] = StringTable.DecodeString(2109682578);
        Names[Aspose.PSD.KnownColor.DeepPink] = StringTable.DecodeString(2109682563);
        Names[Aspose.PSD.KnownColor.DeepSkyBlue] = StringTable.DecodeString(2109682610);
        Names[Aspose.PSD.KnownColor.DimGray] = StringTable.DecodeString(2109682592);
        Names[Aspose.PSD.KnownColor.DodgerBlue] = StringTable.DecodeString(2109682642);
        Names[Aspose.PSD.KnownColor.Firebrick] = StringTable.DecodeString(2109682627);
        Names[Aspose.PSD.KnownColor.FloralWhite] = StringTable.DecodeString(2109682675);
        Names[Aspose.PSD.KnownColor.ForestGreen] = StringTable.DecodeString(2109682657);
        Names[Aspose.PSD.KnownColor.Fuchsia] = StringTable.DecodeString(2109682455);
        Names[Aspose.PSD.KnownColor.Gainsboro] = StringTable.DecodeString(2109682433);
        Names[Aspose.PSD.KnownColor.GhostWhite] = StringTable.DecodeString(2109682481);
        Names[Aspose.PSD.KnownColor.Gold] = StringTable.DecodeString(2109682470);
        Names[Aspose.PSD.KnownColor.Goldenrod] = StringTable.DecodeString(2109682477);
        Names[Aspose.PSD.KnownColor.Gray] = StringTable.DecodeString(2109682525);
        Names[Aspose.PSD.KnownColor.Green] = StringTable.DecodeString(2109682504);
        Names[Aspose.PSD.KnownColor.GreenYellow] = StringTable.DecodeString(2109682548);
        Names[Aspose.PSD.KnownColor.Honeydew] = StringTable.DecodeString(2109682538);
        Names[Aspose.PSD.KnownColor.HotPink] = StringTable.DecodeString(2109682325);
        Names[Aspose.PSD.KnownColor.IndianRed] = StringTable.DecodeString(2109682311);
        Names[Aspose.PSD.KnownColor.Indigo] = StringTable.DecodeString(2109682359);
        Names[Aspose.PSD.KnownColor.Ivory] = StringTable.DecodeString(2109682336);
        Names[Aspose.PSD.KnownColor.Khaki] = StringTable.DecodeString(2109682348);
        Names[Aspose.PSD.KnownColor.Lavender] = StringTable.DecodeString(2109682392);
        Names[Aspose.PSD.KnownColor.LavenderBlush] = StringTable.DecodeString(2109682379);
        Names[Aspose.PSD.KnownColor.LawnGreen] = StringTable.DecodeString(2109682431);
        Names[Aspose.PSD.KnownColor.LemonChiffon] = StringTable.DecodeString(2109682415);
        Names[Aspose.PSD.KnownColor.LightBlue] = StringTable.DecodeString(2109682178);
        Names[Aspose.PSD.KnownColor.LightCoral] = StringTable.DecodeString(2109682226);
        Names[Aspose.PSD.KnownColor.LightCyan] = StringTable.DecodeString(2109682211);
        Names[Aspose.PSD.KnownColor.LightGoldenrodYellow] = StringTable.DecodeString(2109682259);
        Names[Aspose.PSD.KnownColor.LightGray] = StringTable.DecodeString(2109575983);
        Names[Aspose.PSD.KnownColor.LightGreen] = StringTable.DecodeString(2109682254);
        Names[Aspose.PSD.KnownColor.LightPink] = StringTable.DecodeString(2109682303);
        Names[Aspose.PSD.KnownColor.LightSalmon] = StringTable.DecodeString(2109682287);
        Names[Aspose.PSD.KnownColor.LightSeaGreen] = StringTable.DecodeString(2109682077);
        Names[Aspose.PSD.KnownColor.LightSkyBlue] = StringTable.DecodeString(2109682097);
        Names[Aspose.PSD.KnownColor.LightSlateGray] = StringTable.DecodeString(2109682084);
        Names[Aspose.PSD.KnownColor.LightSteelBlue] = StringTable.DecodeString(2109682137);
        Names[Aspose.PSD.KnownColor.LightYellow] = StringTable.DecodeString(2109682162);
        Names[Aspose.PSD.KnownColor.Lime] = StringTable.DecodeString(2109682144);
        Names[Aspose.PSD.KnownColor.LimeGreen] = StringTable.DecodeString(2109682159);
        Names[Aspose.PSD.KnownColor.Linen] = StringTable.DecodeString(2109681951);
        // Magenta likewise has a separate name from Fuchsia although both map to the same ARGB
        // value.
        Names[Aspose.PSD.KnownColor.Magenta] = StringTable.DecodeString(2109681931);
        Names[Aspose.PSD.KnownColor.Maroon] = StringTable.DecodeString(2109681973);
        Names[Aspose.PSD.KnownColor.MediumAquamarine] = StringTable.DecodeString(2109681958);
        Names[Aspose.PSD.KnownColor.MediumBlue] = StringTable.DecodeString(2109682009);
        Names[Aspose.PSD.KnownColor.MediumOrchid] = StringTable.DecodeString(2109681998);
        Names[Aspose.PSD.KnownColor.MediumPurple] = StringTable.DecodeString(2109682045);
        Names[Aspose.PSD.KnownColor.MediumSeaGreen] = StringTable.DecodeString(2109681808);
        Names[Aspose.PSD.KnownColor.MediumSlateBlue] = StringTable.DecodeString(2109681797);
        Names[Aspose.PSD.KnownColor.MediumSpringGreen] = StringTable.DecodeString(2109681855);
        Names[Aspose.PSD.KnownColor.MediumTurquoise] = StringTable.DecodeString(2109681879);
        Names[Aspose.PSD.KnownColor.MediumVioletRed] = StringTable.DecodeString(2109681865);
        Names[Aspose.PSD.KnownColor.MidnightBlue] = StringTable.DecodeString(2109681891);
        Names[Aspose.PSD.KnownColor.MintCream] = StringTable.DecodeString(2109681686);
        Names[Aspose.PSD.KnownColor.MistyRose] = StringTable.DecodeString(2109681670);
        Names[Aspose.PSD.KnownColor.Moccasin] = StringTable.DecodeString(2109681718);
        Names[Aspose.PSD.KnownColor.NavajoWhite] = StringTable.DecodeString(2109681697);
        Names[Aspose.PSD.KnownColor.Navy] = StringTable.DecodeString(2109681751);
        Names[Aspose.PSD.KnownColor.OldLace] = StringTable.DecodeString(2109681730);
        Names[Aspose.PSD.KnownColor.Olive] = StringTable.DecodeString(2109681740);
        Names[Aspose.PSD.KnownColor.OliveDrab] = StringTable.DecodeString(2109681784);
        Names[Aspose.PSD.KnownColor.Orange] = StringTable.DecodeString(2109681768);
        Names[Aspose.PSD.KnownColor.OrangeRed] = StringTable.DecodeString(2109683605);
        Names[Aspose.PSD.KnownColor.Orchid] = StringTable.DecodeString(2109683589);
        Names[Aspose.PSD.KnownColor.PaleGoldenrod] = StringTable.DecodeString(2109683638);
        Names[Aspose.PSD.KnownColor.PaleGreen] = StringTable.DecodeString(2109683626);
        Names[Aspose.PSD.KnownColor.PaleTurquoise] = StringTable.DecodeString(2109683674);
        Names[Aspose.PSD.KnownColor.PaleVioletRed] = StringTable.DecodeString(2109683662);
        Names[Aspose.PSD.KnownColor.PapayaWhip] = StringTable.DecodeString(2109683682);
        Names[Aspose.PSD.KnownColor.PeachPuff] = StringTable.DecodeString(2109683475);
        Names[Aspose.PSD.KnownColor.Peru] = StringTable.DecodeString(2109683459);
        Names[Aspose.PSD.KnownColor.Pink] = StringTable.DecodeString(2109683470);
        Names[Aspose.PSD.KnownColor.Plum] = StringTable.DecodeString(2109683509);
        Names[Aspose.PSD.KnownColor.PowderBlue] = StringTable.DecodeString(2109683488);
        Names[Aspose.PSD.KnownColor.Purple] = StringTable.DecodeString(2109683537);
        Names[Aspose.PSD.KnownColor.Red] = StringTable.DecodeString(2109683522);
        Names[Aspose.PSD.KnownColor.RosyBrown] = StringTable.DecodeString(2109683528);
        Names[Aspose.PSD.KnownColor.RoyalBlue] = StringTable.DecodeString(2109683576);
        Names[Aspose.PSD.KnownColor.SaddleBrown] = StringTable.DecodeString(2109683560);
        Names[Aspose.PSD.KnownColor.Salmon] = StringTable.DecodeString(2109683358);
        Names[Aspose.PSD.KnownColor.SandyBrown] = StringTable.DecodeString(2109683339);
        Names[Aspose.PSD.KnownColor.SeaGreen] = StringTable.DecodeString(2109683384);
        Names[Aspose.PSD.KnownColor.SeaShell] = StringTable.DecodeString(2109683371);
        Names[Aspose.PSD.KnownColor.Sienna] = StringTable.DecodeString(2109683418);
        Names[Aspose.PSD.KnownColor.Silver] = StringTable.DecodeString(2109683399);
        Names[Aspose.PSD.KnownColor.SkyBlue] = StringTable.DecodeString(2109683440);
        Names[Aspose.PSD.KnownColor.SlateBlue] = StringTable.DecodeString(2109683426);
        Names[Aspose.PSD.KnownColor.SlateGray] = StringTable.DecodeString(2109683218);
        Names[Aspose.PSD.KnownColor.Snow] = StringTable.DecodeString(2109683202);
        Names[Aspose.PSD.KnownColor.SpringGreen] = StringTable.DecodeString(2109683209);
        Names[Aspose.PSD.KnownColor.SteelBlue] = StringTable.DecodeString(2109683263);
        Names[Aspose.PSD.KnownColor.Tan] = StringTable.DecodeString(2109683247);
        Names[Aspose.PSD.KnownColor.Teal] = StringTable.DecodeString(2109683285);
        Names[Aspose.PSD.KnownColor.Thistle] = StringTable.DecodeString(2109683264);
        Names[Aspose.PSD.KnownColor.Tomato] = StringTable.DecodeString(2109683314);
        Names[Aspose.PSD.KnownColor.Turquoise] = StringTable.DecodeString(2109683327);
        Names[Aspose.PSD.KnownColor.Violet] = StringTable.DecodeString(2109683311);
        Names[Aspose.PSD.KnownColor.Wheat] = StringTable.DecodeString(2109683096);
        Names[Aspose.PSD.KnownColor.White] = StringTable.DecodeString(2109683076);
        Names[Aspose.PSD.KnownColor.WhiteSmoke] = StringTable.DecodeString(2109683120);
        Names[Aspose.PSD.KnownColor.Yellow] = StringTable.DecodeString(2109683105);
        // Last of the 141 name entries; InitializeArgbValues lists the same colors in the same
        // order, which keeps the two dictionaries' key sets identical.
        Names[Aspose.PSD.KnownColor.YellowGreen] = StringTable.DecodeString(2109683154);
    }

    /// <summary>
    /// Fills ArgbValues with the signed form of each 0xAARRGGBB value. To read a negative literal
    /// as unsigned, add 2^32: White's -1 becomes 4294967295, which is 0xFFFFFFFF. Any new color
    /// must be added here and in InitializeNames so both getters keep answering for the same keys.
    /// </summary>
    private static void InitializeArgbValues()
    {
        // Transparent is the only positive entry: 16777215 is 0x00FFFFFF, so alpha is 0 while red,
        // green and blue are each 255.
        ArgbValues[Aspose.PSD.KnownColor.Transparent] = 16777215;
        ArgbValues[Aspose.PSD.KnownColor.AliceBlue] = -984833;
        ArgbValues[Aspose.PSD.KnownColor.AntiqueWhite] = -332841;
        ArgbValues[Aspose.PSD.KnownColor.Aqua] = -16711681;
        ArgbValues[Aspose.PSD.KnownColor.Aquamarine] = -8388652;
        ArgbValues[Aspose.PSD.KnownColor.Azure] = -983041;
        ArgbValues[Aspose.PSD.KnownColor.Beige] = -657956;
        ArgbValues[Aspose.PSD.KnownColor.Bisque] = -6972;
        // Black is -16777216, which is 0xFF000000: only the alpha byte is set. Every other opaque
        // value is this base plus its 0xRRGGBB part.
        ArgbValues[Aspose.PSD.KnownColor.Black] = -16777216;
        ArgbValues[Aspose.PSD.KnownColor.BlanchedAlmond] = -5171;
        // Blue follows that rule: -16777216 + 0x0000FF (255) = -16776961, which is 0xFF0000FF.
        ArgbValues[Aspose.PSD.KnownColor.Blue] = -16776961;
        ArgbValues[Aspose.PSD.KnownColor.BlueViolet] = -7722014;
        ArgbValues[Aspose.PSD.KnownColor.Brown] = -5952982;
        ArgbValues[Aspose.PSD.KnownColor.BurlyWood] = -2180985;
        ArgbValues[Aspose.PSD.KnownColor.CadetBlue] = -10510688;
        ArgbValues[Aspose.PSD.KnownColor.Chartreuse] = -8388864;
        ArgbValues[Aspose.PSD.KnownColor.Chocolate] = -2987746;
        ArgbValues[Aspose.PSD.KnownColor.Coral] = -32944;
        ArgbValues[Aspose.PSD.KnownColor.CornflowerBlue] = -10185235;
        ArgbValues[Aspose.PSD.KnownColor.Cornsilk] = -1828;
        ArgbValues[Aspose.PSD.KnownColor.Crimson] = -2354116;
        // Cyan repeats Aqua's value -16711681, which is -16777216 + 0x00FFFF, or 0xFF00FFFF. Two
        // keys share one color, so GetArgb alone cannot tell them apart.
        ArgbValues[Aspose.PSD.KnownColor.Cyan] = -16711681;
        ArgbValues[Aspose.PSD.KnownColor.DarkBlue] = -16777077;
        ArgbValues[Aspose.PSD.KnownColor.DarkCyan] = -16741493;
        ArgbValues[Aspose.PSD.KnownColor.DarkGoldenrod] = -4684277;
        ArgbValues[Aspose.PSD.KnownColor.DarkGray] = -5658199;
        ArgbValues[Aspose.PSD.KnownColor.DarkGreen] = -16751616;
        ArgbValues[Aspose.PSD.KnownColor.DarkKhaki] = -4343957;
        ArgbValues[Aspose.PSD.KnownColor.DarkMagenta] = -7667573;
        ArgbValues[Aspose.PSD.KnownColor.DarkOliveGreen] = -11179217;
        ArgbValues[Aspose.PSD.KnownColor.DarkOrange] = -29696;
        ArgbValues[Aspose.PSD.KnownColor.DarkOrchid] = -6737204;
        ArgbValues[Aspose.PSD.KnownColor.DarkRed] = -7667712;
        ArgbValues[Aspose.PSD.KnownColor.DarkSalmon] = -1468806;
        ArgbValues[Aspose.PSD.KnownColor.DarkSeaGreen] = -7357301;
        ArgbValues[Aspose.PSD.KnownColor.DarkSlateBlue] = -12042869;
        ArgbValues[Aspose.PSD.KnownColor.DarkSlateGray] = -13676721;
        ArgbValues[Aspose.PSD.KnownColor.DarkTurquoise] = -16724271;
        ArgbValues[Aspose.PSD.KnownColor.DarkViolet] = -7077677;
        ArgbValues[Aspose.PSD.KnownColor.DeepPink] = -60269;
        ArgbValues[Aspose.PSD.KnownColor.DeepSkyBlue] = -16728065;
        ArgbValues[Aspose.PSD.KnownColor.DimGray] = -9868951;
        ArgbValues[Aspose.PSD.KnownColor.DodgerBlue] = -14774017;
        ArgbValues[Aspose.PSD.KnownColor.Firebrick] = -5103070;
        ArgbValues[Aspose.PSD.KnownColor.FloralWhite] = -1296;
        ArgbValues[Aspose.PSD.KnownColor.ForestGreen] = -14513374;
        ArgbValues[Aspose.PSD.KnownColor.Fuchsia] = -65281;
        ArgbValues[Aspose.PSD.KnownColor.Gainsboro] = -2302756;
        ArgbValues[Aspose.PSD.KnownColor.GhostWhite] = -460545;
        ArgbValues[Aspose.PSD.KnownColor.Gold] = -10496;
        ArgbValues[Aspose.PSD.KnownColor.Goldenrod] = -2448096;
        // Gray is -16777216 + 0x808080 (8421504) = -8355712, so each channel is 128.
        ArgbValues[Aspose.PSD.KnownColor.Gray] = -8355712;
        // Green is -16777216 + 0x008000 (32768) = -16744448, a green channel of 128. The
        // full-intensity green is Lime, listed below as -16711936 (0xFF00FF00).
        ArgbValues[Aspose.PSD.KnownColor.Green] = -16744448;
        ArgbValues[Aspose.PSD.KnownColor.GreenYellow] = -5374161;
        ArgbValues[Aspose.PSD.KnownColor.Honeydew] = -983056;
        ArgbValues[Aspose.PSD.KnownColor.HotPink] = -38476;
        ArgbValues[Aspose.PSD.KnownColor.IndianRed] = -3318692;
        ArgbValues[Aspose.PSD.KnownColor.Indigo] = -11861886;
        // Ivory is -16, which is 0xFFFFFFF0: alpha, red and green are 255 and blue is 240. Small
        // negative numbers like this are near-white colors.
        ArgbValues[Aspose.PSD.KnownColor.Ivory] = -16;
        ArgbValues[Aspose.PSD.KnownColor.Khaki] = -989556;
        ArgbValues[Aspose.PSD.KnownColor.Lavender] = -1644806;
        ArgbValues[Aspose.PSD.KnownColor.LavenderBlush] = -3851;
        ArgbValues[Aspose.PSD.KnownColor.LawnGreen] = -8586240;
        ArgbValues[Aspose.PSD.KnownColor.LemonChiffon] = -1331;
        ArgbValues[Aspose.PSD.KnownColor.LightBlue] = -5383962;
        ArgbValues[Aspose.PSD.KnownColor.LightCoral] = -1015680;
        ArgbValues[Aspose.PSD.KnownColor.LightCyan] = -2031617;
        ArgbValues[Aspose.PSD.KnownColor.LightGoldenrodYellow] = -329006;
        ArgbValues[Aspose.PSD.KnownColor.LightGray] = -2894893;
        ArgbValues[Aspose.PSD.KnownColor.LightGreen] = -7278960;
        ArgbValues[Aspose.PSD.KnownColor.LightPink] = -18751;
        ArgbValues[Aspose.PSD.KnownColor.LightSalmon] = -24454;
        ArgbValues[Aspose.PSD.KnownColor.LightSeaGreen] = -14634326;
        ArgbValues[Aspose.PSD.KnownColor.LightSkyBlue] = -7876870;
        ArgbValues[Aspose.PSD.KnownColor.LightSlateGray] = -8943463;
        ArgbValues[Aspose.PSD.KnownColor.LightSteelBlue] = -5192482;
        ArgbValues[Aspose.PSD.KnownColor.LightYellow] = -32;
        // Lime is -16777216 + 0x00FF00 (65280) = -16711936, which gives green 255 with red and
        // blue at 0.
        ArgbValues[Aspose.PSD.KnownColor.Lime] = -16711936;
        ArgbValues[Aspose.PSD.KnownColor.LimeGreen] = -13447886;
        ArgbValues[Aspose.PSD.KnownColor.Linen] = -331546;
        // Magenta repeats Fuchsia's -65281, which is 0xFFFF00FF: red and blue at 255, green at 0.
        ArgbValues[Aspose.PSD.KnownColor.Magenta] = -65281;
        ArgbValues[Aspose.PSD.KnownColor.Maroon] = -8388608;
        ArgbValues[Aspose.PSD.KnownColor.MediumAquamarine] = -10039894;
        ArgbValues[Aspose.PSD.KnownColor.MediumBlue] = -16777011;
        ArgbValues[Aspose.PSD.KnownColor.MediumOrchid] = -4565549;
        ArgbValues[Aspose.PSD.KnownColor.MediumPurple] = -7114533;
        ArgbValues[Aspose.PSD.KnownColor.MediumSeaGreen] = -12799119;
        ArgbValues[Aspose.PSD.KnownColor.MediumSlateBlue] = -8689426;
        ArgbValues[Aspose.PSD.KnownColor.MediumSpringGreen] = -16713062;
        ArgbValues[Aspose.PSD.KnownColor.MediumTurquoise] = -12004916;
        ArgbValues[Aspose.PSD.KnownColor.MediumVioletRed] = -3730043;
        ArgbValues[Aspose.PSD.KnownColor.MidnightBlue] = -15132304;
        ArgbValues[Aspose.PSD.KnownColor.MintCream] = -655366;
        ArgbValues[Aspose.PSD.KnownColor.MistyRose] = -6943;
        ArgbValues[Aspose.PSD.KnownColor.Moccasin] = -6987;
        ArgbValues[Aspose.PSD.KnownColor.NavajoWhite] = -8531;
        ArgbValues[Aspose.PSD.KnownColor.Navy] = -16777088;
        ArgbValues[Aspose.PSD.KnownColor.OldLace] = -133658;
        ArgbValues[Aspose.PSD.KnownColor.Olive] = -8355840;
        ArgbValues[Aspose.PSD.KnownColor.OliveDrab] = -9728477;
        ArgbValues[Aspose.PSD.KnownColor.Orange] = -23296;
        ArgbValues[Aspose.PSD.KnownColor.OrangeRed] = -47872;
        ArgbValues[Aspose.PSD.KnownColor.Orchid] = -2461482;
        ArgbValues[Aspose.PSD.KnownColor.PaleGoldenrod] = -1120086;
        ArgbValues[Aspose.PSD.KnownColor.PaleGreen] = -6751336;
        ArgbValues[Aspose.PSD.KnownColor.PaleTurquoise] = -5247250;
        ArgbValues[Aspose.PSD.KnownColor.PaleVioletRed] = -2396013;
        ArgbValues[Aspose.PSD.KnownColor.PapayaWhip] = -4139;
        ArgbValues[Aspose.PSD.KnownColor.PeachPuff] = -9543;
        ArgbValues[Aspose.PSD.KnownColor.Peru] = -3308225;
        ArgbValues[Aspose.PSD.KnownColor.Pink] = -16181;
        ArgbValues[Aspose.PSD.KnownColor.Plum] = -2252579;
        ArgbValues[Aspose.PSD.KnownColor.PowderBlue] = -5185306;
        ArgbValues[Aspose.PSD.KnownColor.Purple] = -8388480;
        // Red is -16777216 + 0xFF0000 (16711680) = -65536, the value used in the GetArgb example.
        ArgbValues[Aspose.PSD.KnownColor.Red] = -65536;
        ArgbValues[Aspose.PSD.KnownColor.RosyBrown] = -4419697;
        ArgbValues[Aspose.PSD.KnownColor.RoyalBlue] = -12490271;
        ArgbValues[Aspose.PSD.KnownColor.SaddleBrown] = -7650029;
        ArgbValues[Aspose.PSD.KnownColor.Salmon] = -360334;
        ArgbValues[Aspose.PSD.KnownColor.SandyBrown] = -744352;
        ArgbValues[Aspose.PSD.KnownColor.SeaGreen] = -13726889;
        ArgbValues[Aspose.PSD.KnownColor.SeaShell] = -2578;
        ArgbValues[Aspose.PSD.KnownColor.Sienna] = -6270419;
        // Silver is -16777216 + 0xC0C0C0 (12632256) = -4144960, so each channel is 192.
        ArgbValues[Aspose.PSD.KnownColor.Silver] = -4144960;
        ArgbValues[Aspose.PSD.KnownColor.SkyBlue] = -7876885;
        ArgbValues[Aspose.PSD.KnownColor.SlateBlue] = -9807155;
        ArgbValues[Aspose.PSD.KnownColor.SlateGray] = -9404272;
        ArgbValues[Aspose.PSD.KnownColor.Snow] = -1286;
        ArgbValues[Aspose.PSD.KnownColor.SpringGreen] = -16711809;
        ArgbValues[Aspose.PSD.KnownColor.SteelBlue] = -12156236;
        ArgbValues[Aspose.PSD.KnownColor.Tan] = -2968436;
        ArgbValues[Aspose.PSD.KnownColor.Teal] = -16744320;
        ArgbValues[Aspose.PSD.KnownColor.Thistle] = -2572328;
        ArgbValues[Aspose.PSD.KnownColor.Tomato] = -40121;
        ArgbValues[Aspose.PSD.KnownColor.Turquoise] = -12525360;
        ArgbValues[Aspose.PSD.KnownColor.Violet] = -1146130;
        ArgbValues[Aspose.PSD.KnownColor.Wheat] = -663885;
        // White is -1 because all 32 bits are set: alpha and all three channels are 255.
        ArgbValues[Aspose.PSD.KnownColor.White] = -1;
        ArgbValues[Aspose.PSD.KnownColor.WhiteSmoke] = -657931;
        // Yellow is -256, which is 0xFFFFFF00: red and green at 255, blue at 0.
        ArgbValues[Aspose.PSD.KnownColor.Yellow] = -256;
        // Last of the 141 ARGB entries, matching the order of InitializeNames.
        ArgbValues[Aspose.PSD.KnownColor.YellowGreen] = -6632142;
    }
}
