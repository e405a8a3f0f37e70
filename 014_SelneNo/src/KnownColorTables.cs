/*
 * Maps named colours to a signed integer value and to a string through two private dictionaries.
 * The static constructor fills both once, and the runtime runs it before the first call to either
 * getter. InitializeArgbValues and InitializeNames each assign the same 141 keys in the same
 * order, and nothing else in the class writes to the dictionaries. An unlisted key never throws:
 * GetColorArgb answers 0 and GetColorName answers null, so callers must test for those values
 * before using the result.
 */
using System.Collections.Generic;
using System.Text;
using SelneNo;

static class KnownColorTables
{
    /// <summary>
    /// The text for each key comes from StringTable at type initialization. readonly fixes the
    /// reference, not the contents, but the field is private and only InitializeNames adds entries.
    /// </summary>
    static readonly Dictionary<KnownColor, string> colorNames;
    /// <summary>
    /// Each key's colour is stored as a signed 32-bit int, and only InitializeArgbValues writes it.
    /// Some keys share a value (Aqua and Cyan, Fuchsia and Magenta), so the mapping cannot be
    /// reversed to a single key.
    /// </summary>
    static readonly Dictionary<KnownColor, int> colorArgbValues;
    /// <summary>
    /// Both dictionaries must exist before either Initialize method runs, because those methods
    /// index straight into the fields. Neither fill reads the other's table, so their order does
    /// not change the result. If StringTable.GetString throws during InitializeNames, the runtime
    /// wraps the error in a TypeInitializationException and every later use of the class fails the
    /// same way.
    /// </summary>
    static KnownColorTables()
    {
        colorNames = new Dictionary<KnownColor, string>();
        colorArgbValues = new Dictionary<KnownColor, int>();
        InitializeArgbValues();
        InitializeNames();
    }

    /// <summary>
    /// A single TryGetValue probe means an unlisted key costs one hash lookup and raises no
    /// exception. Example: KnownColor.White yields -1, while any KnownColor value not assigned in
    /// InitializeArgbValues yields 0.
    /// </summary>
    public static int GetColorArgb(KnownColor a)
    {
        int b;
        if (colorArgbValues.TryGetValue(a, out b))
        {
            return b;
        }

        // 0 doubles as the miss result. No entry in the table equals 0 (Transparent is 16777215),
        // so a 0 here can only mean the key was not listed.
        return 0;
    }

    /// <summary>
    /// Uses the same lookup pattern as GetColorArgb, but a miss gives null rather than a number, so
    /// callers need a null check before using the text.
    /// </summary>
    public static string GetColorName(KnownColor a)
    {
        string b;
        if (colorNames.TryGetValue(a, out b))
        {
            return b;
        }

        // A miss gives null, not an empty string, so it cannot be confused with a stored entry.
        return null;
    }

    /// <summary>
    /// Fills one entry per key by calling StringTable.GetString with a fixed id, so every string is
    /// resolved eagerly during type initialization rather than on first request. Indexer assignment
    /// overwrites instead of throwing, so a key listed twice would keep its last string. Adding a
    /// colour means adding a line here and another in InitializeArgbValues; otherwise one getter
    /// finds the key while the other reports a miss.
    /// </summary>
    static void InitializeNames()
    {
        colorNames[KnownColor.Transparent] = StringTable.GetString(1522782039);
        colorNames[KnownColor.AliceBlue] = StringTable.GetString(1522782017);
        colorNames[KnownColor.AntiqueWhite] = StringTable.GetString(1522782001);
        colorNames[KnownColor.Aqua] = StringTable.GetString(1522781986);
        colorNames[KnownColor.Aquamarine] = StringTable.GetString(1522781975);
        colorNames[KnownColor.Azure] = StringTable.GetString(1522781958);
        colorNames[KnownColor.Beige] = StringTable.GetString(1522781962);
        colorNames[KnownColor.Bisque] = StringTable.GetString(1522782206);
        colorNames[KnownColor.Black] = StringTable.GetString(1523042067);
        colorNames[KnownColor.BlanchedAlmond] = StringTable.GetString(1522782189);
        colorNames[KnownColor.Blue] = StringTable.GetString(1522782168);
        colorNames[KnownColor.BlueViolet] = StringTable.GetString(1522782157);
        colorNames[KnownColor.Brown] = StringTable.GetString(1522782140);
        colorNames[KnownColor.BurlyWood] = StringTable.GetString(1522782112);
        colorNames[KnownColor.CadetBlue] = StringTable.GetString(1522782096);
        colorNames[KnownColor.Chartreuse] = StringTable.GetString(1522782080);
        colorNames[KnownColor.Chocolate] = StringTable.GetString(1522781811);
        colorNames[KnownColor.Coral] = StringTable.GetString(1522781795);
        colorNames[KnownColor.CornflowerBlue] = StringTable.GetString(1522781783);
        colorNames[KnownColor.Cornsilk] = StringTable.GetString(1522781762);
        colorNames[KnownColor.Crimson] = StringTable.GetString(1522781747);
        // Cyan is fetched with its own id even though its numeric value equals Aqua's, so the two
        // keys are only indistinguishable through GetColorArgb.
        colorNames[KnownColor.Cyan] = StringTable.GetString(1522781729);
        colorNames[KnownColor.DarkBlue] = StringTable.GetString(1522781738);
        colorNames[KnownColor.DarkCyan] = StringTable.GetString(1522781723);
        colorNames[KnownColor.DarkGoldenrod] = StringTable.GetString(1522781704);
        colorNames[KnownColor.DarkGray] = StringTable.GetString(1522781924);
        colorNames[KnownColor.DarkGreen] = StringTable.GetString(1522781909);
        colorNames[KnownColor.DarkKhaki] = StringTable.GetString(1522781893);
        colorNames[KnownColor.DarkMagenta] = StringTable.GetString(1522781877);
        colorNames[KnownColor.DarkOliveGreen] = StringTable.GetString(1522781863);
        colorNames[KnownColor.DarkOrange] = StringTable.GetString(1522781842);
        colorNames[KnownColor.DarkOrchid] = StringTable.GetString(1522781837);
        colorNames[KnownColor.DarkRed] = StringTable.GetString(1522780540);
        colorNames[KnownColor.DarkSalmon] = StringTable.GetString(1522780514);
        colorNames[KnownColor.DarkSeaGreen] = StringTable.GetString(1522780509);
        colorNames[KnownColor.DarkSlateBlue] = StringTable.GetString(1522780494);
        colorNames[KnownColor.DarkSlateGray] = StringTable.GetString(1522780474);
        colorNames[KnownColor.DarkTurquoise] = StringTable.GetString(1522780438);
        colorNames[KnownColor.DarkViolet] = StringTable.GetString(1522780418);
        colorNames[KnownColor.DeepPink] = StringTable.GetString(1522780669);
        colorNames[KnownColor.DeepSkyBlue] = StringTable.GetString(1522780642);
        colorNames[KnownColor.DimGray] = StringTable.GetString(1522780636);
        colorNames[KnownColor.DodgerBlue] = StringTable.GetString(1522780610);
        colorNames[KnownColor.Firebrick] = StringTable.GetString(1522780605);
        colorNames[KnownColor.FloralWhite] = StringTable.GetString(1522780589);
        colorNames[KnownColor.ForestGreen] = StringTable.GetString(1522780575);
        colorNames[KnownColor.Fuchsia] = StringTable.GetString(1522780553);
        colorNames[KnownColor.Gainsboro] = StringTable.GetString(1522780287);
        colorNames[KnownColor.GhostWhite] = StringTable.GetString(1522780271);
        colorNames[KnownColor.Gold] = StringTable.GetString(1522780254);
        colorNames[KnownColor.Goldenrod] = StringTable.GetString(1522780227);
        colorNames[KnownColor.Gray] = StringTable.GetString(1522780211);
        colorNames[KnownColor.Green] = StringTable.GetString(1522780196);
        colorNames[KnownColor.GreenYellow] = StringTable.GetString(1522780200);
        colorNames[KnownColor.Honeydew] = StringTable.GetString(1522780186);
        colorNames[KnownColor.HotPink] = StringTable.GetString(1522780171);
        colorNames[KnownColor.IndianRed] = StringTable.GetString(1522780409);
        colorNames[KnownColor.Indigo] = StringTable.GetString(1522780393);
        colorNames[KnownColor.Ivory] = StringTable.GetString(1522780380);
        colorNames[KnownColor.Khaki] = StringTable.GetString(1522780352);
        colorNames[KnownColor.Lavender] = StringTable.GetString(1522780340);
        colorNames[KnownColor.LavenderBlush] = StringTable.GetString(1522780325);
        colorNames[KnownColor.LawnGreen] = StringTable.GetString(1522780305);
        colorNames[KnownColor.LemonChiffon] = StringTable.GetString(1522780289);
        colorNames[KnownColor.LightBlue] = StringTable.GetString(1522781042);
        colorNames[KnownColor.LightCoral] = StringTable.GetString(1522781026);
        colorNames[KnownColor.LightCyan] = StringTable.GetString(1522781021);
        colorNames[KnownColor.LightGoldenrodYellow] = StringTable.GetString(1522781005);
        colorNames[KnownColor.LightGray] = StringTable.GetString(1522896850);
        colorNames[KnownColor.LightGreen] = StringTable.GetString(1522780966);
        colorNames[KnownColor.LightPink] = StringTable.GetString(1522780945);
        colorNames[KnownColor.LightSalmon] = StringTable.GetString(1522780929);
        colorNames[KnownColor.LightSeaGreen] = StringTable.GetString(1522781171);
        colorNames[KnownColor.LightSkyBlue] = StringTable.GetString(1522781167);
        colorNames[KnownColor.LightSlateGray] = StringTable.GetString(1522781144);
        colorNames[KnownColor.LightSteelBlue] = StringTable.GetString(1522781111);
        colorNames[KnownColor.LightYellow] = StringTable.GetString(1522781090);
        colorNames[KnownColor.Lime] = StringTable.GetString(1522781084);
        colorNames[KnownColor.LimeGreen] = StringTable.GetString(1522781057);
        colorNames[KnownColor.Linen] = StringTable.GetString(1522780785);
        // Magenta also has its own id, although it shares Fuchsia's numeric value.
        colorNames[KnownColor.Magenta] = StringTable.GetString(1522780773);
        colorNames[KnownColor.Maroon] = StringTable.GetString(1522780779);
        colorNames[KnownColor.MediumAquamarine] = StringTable.GetString(1522780766);
        colorNames[KnownColor.MediumBlue] = StringTable.GetString(1522780727);
        colorNames[KnownColor.MediumOrchid] = StringTable.GetString(1522780710);
        colorNames[KnownColor.MediumPurple] = StringTable.GetString(1522780691);
        colorNames[KnownColor.MediumSeaGreen] = StringTable.GetString(1522780684);
        colorNames[KnownColor.MediumSlateBlue] = StringTable.GetString(1522780923);
        colorNames[KnownColor.MediumSpringGreen] = StringTable.GetString(1522780881);
        colorNames[KnownColor.MediumTurquoise] = StringTable.GetString(1522780873);
        colorNames[KnownColor.MediumVioletRed] = StringTable.GetString(1522780839);
        colorNames[KnownColor.MidnightBlue] = StringTable.GetString(1522780829);
        colorNames[KnownColor.MintCream] = StringTable.GetString(1522780814);
        colorNames[KnownColor.MistyRose] = StringTable.GetString(1522779518);
        colorNames[KnownColor.Moccasin] = StringTable.GetString(1522779502);
        colorNames[KnownColor.NavajoWhite] = StringTable.GetString(1522779487);
        colorNames[KnownColor.Navy] = StringTable.GetString(1522779465);
        colorNames[KnownColor.OldLace] = StringTable.GetString(1522779442);
        colorNames[KnownColor.Olive] = StringTable.GetString(1522779424);
        colorNames[KnownColor.OliveDrab] = StringTable.GetString(1522779412);
        colorNames[KnownColor.Orange] = StringTable.GetString(1522779396);
        colorNames[KnownColor.OrangeRed] = StringTable.GetString(1522779403);
        colorNames[KnownColor.Orchid] = StringTable.GetString(1522779643);
        colorNames[KnownColor.PaleGoldenrod] = StringTable.GetString(1522779630);
        colorNames[KnownColor.PaleGreen] = StringTable.GetString(1522779610);
        colorNames[KnownColor.PaleTurquoise] = StringTable.GetString(1522779594);
        colorNames[KnownColor.PaleVioletRed] = StringTable.GetString(1522779558);
        colorNames[KnownColor.PapayaWhip] = StringTable.GetString(1522779538);
        colorNames[KnownColor.PeachPuff] = StringTable.GetString(1522779533);
        colorNames[KnownColor.Peru] = StringTable.GetString(1522779261);
        colorNames[KnownColor.Pink] = StringTable.GetString(1522779238);
        colorNames[KnownColor.Plum] = StringTable.GetString(1522779243);
        colorNames[KnownColor.PowderBlue] = StringTable.GetString(1522779228);
        colorNames[KnownColor.Purple] = StringTable.GetString(1522779215);
        colorNames[KnownColor.Red] = StringTable.GetString(1522779186);
        colorNames[KnownColor.RosyBrown] = StringTable.GetString(1522779172);
        colorNames[KnownColor.RoyalBlue] = StringTable.GetString(1522779156);
        colorNames[KnownColor.SaddleBrown] = StringTable.GetString(1522779140);
        colorNames[KnownColor.Salmon] = StringTable.GetString(1522779382);
        colorNames[KnownColor.SandyBrown] = StringTable.GetString(1522779365);
        colorNames[KnownColor.SeaGreen] = StringTable.GetString(1522779348);
        colorNames[KnownColor.SeaShell] = StringTable.GetString(1522779333);
        colorNames[KnownColor.Sienna] = StringTable.GetString(1522779338);
        colorNames[KnownColor.Silver] = StringTable.GetString(1522779321);
        colorNames[KnownColor.SkyBlue] = StringTable.GetString(1522779308);
        colorNames[KnownColor.SlateBlue] = StringTable.GetString(1522779282);
        colorNames[KnownColor.SlateGray] = StringTable.GetString(1522779266);
        colorNames[KnownColor.Snow] = StringTable.GetString(1522780018);
        colorNames[KnownColor.SpringGreen] = StringTable.GetString(1522780007);
        colorNames[KnownColor.SteelBlue] = StringTable.GetString(1522779985);
        colorNames[KnownColor.Tan] = StringTable.GetString(1522779969);
        colorNames[KnownColor.Teal] = StringTable.GetString(1522779979);
        colorNames[KnownColor.Thistle] = StringTable.GetString(1522779964);
        colorNames[KnownColor.Tomato] = StringTable.GetString(1522779938);
        colorNames[KnownColor.Turquoise] = StringTable.GetString(1522779921);
        colorNames[KnownColor.Violet] = StringTable.GetString(1522779905);
        colorNames[KnownColor.Wheat] = StringTable.GetString(1522780148);
        colorNames[KnownColor.White] = StringTable.GetString(1522780152);
        colorNames[KnownColor.WhiteSmoke] = StringTable.GetString(1522780140);
        colorNames[KnownColor.Yellow] = StringTable.GetString(1522780127);
        colorNames[KnownColor.YellowGreen] = StringTable.GetString(1522780098);
    }

    /// <summary>
    /// Each colour is stored as a signed int whose four bytes read highest first in hex. Every
    /// entry except Transparent is negative and no lower than -16777216, which puts 0xFF in the top
    /// byte. Example: Black is -16777216; as unsigned that is 4294967296 - 16777216 = 4278190080,
    /// which is 0xFF000000. Indexer assignment means a repeated key would silently keep its last
    /// value.
    /// </summary>
    static void InitializeArgbValues()
    {
        // 16777215 is 0x00FFFFFF: the lower three bytes are all 0xFF and the top byte is 0. It is
        // the only non-negative entry, and it still differs from the 0 that GetColorArgb returns
        // on a miss.
        colorArgbValues[KnownColor.Transparent] = 16777215;
        colorArgbValues[KnownColor.AliceBlue] = -984833;
        colorArgbValues[KnownColor.AntiqueWhite] = -332841;
        // -16711681 is 0xFF00FFFF (4294967296 - 16711681 = 4278255615). Cyan below is given the
        // identical value.
        colorArgbValues[KnownColor.Aqua] = -16711681;
        colorArgbValues[KnownColor.Aquamarine] = -8388652;
        colorArgbValues[KnownColor.Azure] = -983041;
        colorArgbValues[KnownColor.Beige] = -657956;
        colorArgbValues[KnownColor.Bisque] = -6972;
        colorArgbValues[KnownColor.Black] = -16777216;
        colorArgbValues[KnownColor.BlanchedAlmond] = -5171;
        // -16776961 is 0xFF0000FF: only the top and lowest bytes are set.
        colorArgbValues[KnownColor.Blue] = -16776961;
        colorArgbValues[KnownColor.BlueViolet] = -7722014;
        colorArgbValues[KnownColor.Brown] = -5952982;
        colorArgbValues[KnownColor.BurlyWood] = -2180985;
        colorArgbValues[KnownColor.CadetBlue] = -10510688;
        colorArgbValues[KnownColor.Chartreuse] = -8388864;
        colorArgbValues[KnownColor.Chocolate] = -2987746;
        colorArgbValues[KnownColor.Coral] = -32944;
        colorArgbValues[KnownColor.CornflowerBlue] = -10185235;
        colorArgbValues[KnownColor.Cornsilk] = -1828;
        colorArgbValues[KnownColor.Crimson] = -2354116;
        // This duplicates Aqua's value exactly, so code that compares these ints cannot tell Cyan
        // from Aqua.
        colorArgbValues[KnownColor.Cyan] = -16711681;
        colorArgbValues[KnownColor.DarkBlue] = -16777077;
        colorArgbValues[KnownColor.DarkCyan] = -16741493;
        colorArgbValues[KnownColor.DarkGoldenrod] = -4684277;
        colorArgbValues[KnownColor.DarkGray] = -5658199;
        colorArgbValues[KnownColor.DarkGreen] = -16751616;
        colorArgbValues[KnownColor.DarkKhaki] = -4343957;
        colorArgbValues[KnownColor.DarkMagenta] = -7667573;
        colorArgbValues[KnownColor.DarkOliveGreen] = -11179217;
        colorArgbValues[KnownColor.DarkOrange] = -29696;
        colorArgbValues[KnownColor.DarkOrchid] = -6737204;
        colorArgbValues[KnownColor.DarkRed] = -7667712;
        colorArgbValues[KnownColor.DarkSalmon] = -1468806;
        colorArgbValues[KnownColor.DarkSeaGreen] = -7357301;
        colorArgbValues[KnownColor.DarkSlateBlue] = -12042869;
        colorArgbValues[KnownColor.DarkSlateGray] = -13676721;
        colorArgbValues[KnownColor.DarkTurquoise] = -16724271;
        colorArgbValues[KnownColor.DarkViolet] = -7077677;
        colorArgbValues[KnownColor.DeepPink] = -60269;
        colorArgbValues[KnownColor.DeepSkyBlue] = -16728065;
        colorArgbValues[KnownColor.DimGray] = -9868951;
        colorArgbValues[KnownColor.DodgerBlue] = -14774017;
        colorArgbValues[KnownColor.Firebrick] = -5103070;
        colorArgbValues[KnownColor.FloralWhite] = -1296;
        colorArgbValues[KnownColor.ForestGreen] = -14513374;
        // -65281 is 0xFFFF00FF (4294967295 - 0xFF00 = 4294902015), the same value Magenta receives
        // below.
        colorArgbValues[KnownColor.Fuchsia] = -65281;
        colorArgbValues[KnownColor.Gainsboro] = -2302756;
        colorArgbValues[KnownColor.GhostWhite] = -460545;
        colorArgbValues[KnownColor.Gold] = -10496;
        colorArgbValues[KnownColor.Goldenrod] = -2448096;
        colorArgbValues[KnownColor.Gray] = -8355712;
        colorArgbValues[KnownColor.Green] = -16744448;
        colorArgbValues[KnownColor.GreenYellow] = -5374161;
        colorArgbValues[KnownColor.Honeydew] = -983056;
        colorArgbValues[KnownColor.HotPink] = -38476;
        colorArgbValues[KnownColor.IndianRed] = -3318692;
        colorArgbValues[KnownColor.Indigo] = -11861886;
        // -16 is 0xFFFFFFF0: a small negative number keeps the upper three bytes at 0xFF, so only
        // the lowest byte drops below 0xFF.
        colorArgbValues[KnownColor.Ivory] = -16;
        colorArgbValues[KnownColor.Khaki] = -989556;
        colorArgbValues[KnownColor.Lavender] = -1644806;
        colorArgbValues[KnownColor.LavenderBlush] = -3851;
        colorArgbValues[KnownColor.LawnGreen] = -8586240;
        colorArgbValues[KnownColor.LemonChiffon] = -1331;
        colorArgbValues[KnownColor.LightBlue] = -5383962;
        colorArgbValues[KnownColor.LightCoral] = -1015680;
        colorArgbValues[KnownColor.LightCyan] = -2031617;
        colorArgbValues[KnownColor.LightGoldenrodYellow] = -329006;
        colorArgbValues[KnownColor.LightGray] = -2894893;
        colorArgbValues[KnownColor.LightGreen] = -7278960;
        colorArgbValues[KnownColor.LightPink] = -18751;
        colorArgbValues[KnownColor.LightSalmon] = -24454;
        colorArgbValues[KnownColor.LightSeaGreen] = -14634326;
        colorArgbValues[KnownColor.LightSkyBlue] = -7876870;
        colorArgbValues[KnownColor.LightSlateGray] = -8943463;
        colorArgbValues[KnownColor.LightSteelBlue] = -5192482;
        // -32 is 0xFFFFFFE0; as with Ivory's -16, only the lowest byte differs from 0xFF.
        colorArgbValues[KnownColor.LightYellow] = -32;
        colorArgbValues[KnownColor.Lime] = -16711936;
        colorArgbValues[KnownColor.LimeGreen] = -13447886;
        colorArgbValues[KnownColor.Linen] = -331546;
        // This repeats Fuchsia's -65281, the second shared value in the table.
        colorArgbValues[KnownColor.Magenta] = -65281;
        colorArgbValues[KnownColor.Maroon] = -8388608;
        colorArgbValues[KnownColor.MediumAquamarine] = -10039894;
        colorArgbValues[KnownColor.MediumBlue] = -16777011;
        colorArgbValues[KnownColor.MediumOrchid] = -4565549;
        colorArgbValues[KnownColor.MediumPurple] = -7114533;
        colorArgbValues[KnownColor.MediumSeaGreen] = -12799119;
        colorArgbValues[KnownColor.MediumSlateBlue] = -8689426;
        colorArgbValues[KnownColor.MediumSpringGreen] = -16713062;
        colorArgbValues[KnownColor.MediumTurquoise] = -12004916;
        colorArgbValues[KnownColor.MediumVioletRed] = -3730043;
        colorArgbValues[KnownColor.MidnightBlue] = -15132304;
        colorArgbValues[KnownColor.MintCream] = -655366;
        colorArgbValues[KnownColor.MistyRose] = -6943;
        colorArgbValues[KnownColor.Moccasin] = -6987;
        colorArgbValues[KnownColor.NavajoWhite] = -8531;
        colorArgbValues[KnownColor.Navy] = -16777088;
        colorArgbValues[KnownColor.OldLace] = -133658;
        colorArgbValues[KnownColor.Olive] = -8355840;
        colorArgbValues[KnownColor.OliveDrab] = -9728477;
        colorArgbValues[KnownColor.Orange] = -23296;
        colorArgbValues[KnownColor.OrangeRed] = -47872;
        colorArgbValues[KnownColor.Orchid] = -2461482;
        colorArgbValues[KnownColor.PaleGoldenrod] = -1120086;
        colorArgbValues[KnownColor.PaleGreen] = -6751336;
        colorArgbValues[KnownColor.PaleTurquoise] = -5247250;
        colorArgbValues[KnownColor.PaleVioletRed] = -2396013;
        colorArgbValues[KnownColor.PapayaWhip] = -4139;
        colorArgbValues[KnownColor.PeachPuff] = -9543;
        colorArgbValues[KnownColor.Peru] = -3308225;
        colorArgbValues[KnownColor.Pink] = -16181;
        colorArgbValues[KnownColor.Plum] = -2252579;
        colorArgbValues[KnownColor.PowderBlue] = -5185306;
        colorArgbValues[KnownColor.Purple] = -8388480;
        // -65536 is 0xFFFF0000: the top two bytes are 0xFF and the low two are zero.
        colorArgbValues[KnownColor.Red] = -65536;
        colorArgbValues[KnownColor.RosyBrown] = -4419697;
        colorArgbValues[KnownColor.RoyalBlue] = -12490271;
        colorArgbValues[KnownColor.SaddleBrown] = -7650029;
        colorArgbValues[KnownColor.Salmon] = -360334;
        colorArgbValues[KnownColor.SandyBrown] = -744352;
        colorArgbValues[KnownColor.SeaGreen] = -13726889;
        colorArgbValues[KnownColor.SeaShell] = -2578;
        colorArgbValues[KnownColor.Sienna] = -6270419;
        colorArgbValues[KnownColor.Silver] = -4144960;
        colorArgbValues[KnownColor.SkyBlue] = -7876885;
        colorArgbValues[KnownColor.SlateBlue] = -9807155;
        colorArgbValues[KnownColor.SlateGray] = -9404272;
        colorArgbValues[KnownColor.Snow] = -1286;
        colorArgbValues[KnownColor.SpringGreen] = -16711809;
        colorArgbValues[KnownColor.SteelBlue] = -12156236;
        colorArgbValues[KnownColor.Tan] = -2968436;
        colorArgbValues[KnownColor.Teal] = -16744320;
        colorArgbValues[KnownColor.Thistle] = -2572328;
        colorArgbValues[KnownColor.Tomato] = -40121;
        colorArgbValues[KnownColor.Turquoise] = -12525360;
        colorArgbValues[KnownColor.Violet] = -1146130;
        colorArgbValues[KnownColor.Wheat] = -663885;
        // -1 is 0xFFFFFFFF, with every bit set, so all four bytes are 0xFF.
        colorArgbValues[KnownColor.White] = -1;
        colorArgbValues[KnownColor.WhiteSmoke] = -657931;
        // -256 is 0xFFFFFF00: everything except the lowest byte is 0xFF.
        colorArgbValues[KnownColor.Yellow] = -256;
        colorArgbValues[KnownColor.YellowGreen] = -6632142;
    }
}
