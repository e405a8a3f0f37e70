/// <summary>
/// Maps color names to ArgbColor3 values through one table built during type initialization.
/// InstantiateMap fills the table, ColorMap holds it, and GetNamedColor reads from it, returning
/// ArgbColor3.Empty wherever the lookup yields null.
/// </summary>
internal static class NamedColors
{
    /// <summary>
    /// Keys are written in lower camel case. Besides the plain names, the table holds alternate
    /// spellings that share a value: grey beside gray, and the short prefixes dk, lt and med beside
    /// dark, light and medium.
    /// </summary>
    private static StringKeyDictionary<ArgbColor3> InstantiateMap()
    {
        var colorMap = new StringKeyDictionary<ArgbColor3>(false);
        // Each plain name maps to the ArgbColor3 static of the same name; aliases further down
        // reuse these values rather than defining new ones.
        colorMap.Add("aliceBlue", ArgbColor3.AliceBlue);
        colorMap.Add("antiqueWhite", ArgbColor3.AntiqueWhite);
        colorMap.Add("aqua", ArgbColor3.Aqua);
        colorMap.Add("aquamarine", ArgbColor3.Aquamarine);
        colorMap.Add("azure", ArgbColor3.Azure);
        colorMap.Add("beige", ArgbColor3.Beige);
        colorMap.Add("bisque", ArgbColor3.Bisque);
        colorMap.Add("black", ArgbColor3.Black);
        colorMap.Add("blanchedAlmond", ArgbColor3.BlanchedAlmond);
        colorMap.Add("blue", ArgbColor3.Blue);
        colorMap.Add("blueViolet", ArgbColor3.BlueViolet);
        colorMap.Add("brown", ArgbColor3.Brown);
        colorMap.Add("burlyWood", ArgbColor3.BurlyWood);
        colorMap.Add("cadetBlue", ArgbColor3.CadetBlue);
        colorMap.Add("chartreuse", ArgbColor3.Chartreuse);
        colorMap.Add("chocolate", ArgbColor3.Chocolate);
        colorMap.Add("coral", ArgbColor3.Coral);
        colorMap.Add("cornflowerBlue", ArgbColor3.CornflowerBlue);
        colorMap.Add("cornsilk", ArgbColor3.Cornsilk);
        colorMap.Add("crimson", ArgbColor3.Crimson);
        colorMap.Add("cyan", ArgbColor3.Cyan);
        colorMap.Add("darkBlue", ArgbColor3.DarkBlue);
        colorMap.Add("darkCyan", ArgbColor3.DarkCyan);
        colorMap.Add("darkGoldenrod", ArgbColor3.DarkGoldenrod);
        colorMap.Add("darkGray", ArgbColor3.DarkGray);
        colorMap.Add("darkGreen", ArgbColor3.DarkGreen);
        // darkGrey is the British spelling of darkGray and returns the same DarkGray value, so
        // either spelling in input resolves alike.
        colorMap.Add("darkGrey", ArgbColor3.DarkGray);
        colorMap.Add("darkKhaki", ArgbColor3.DarkKhaki);
        colorMap.Add("darkMagenta", ArgbColor3.DarkMagenta);
        colorMap.Add("darkOliveGreen", ArgbColor3.DarkOliveGreen);
        colorMap.Add("darkOrange", ArgbColor3.DarkOrange);
        colorMap.Add("darkOrchid", ArgbColor3.DarkOrchid);
        colorMap.Add("darkRed", ArgbColor3.DarkRed);
        colorMap.Add("darkSalmon", ArgbColor3.DarkSalmon);
        colorMap.Add("darkSeaGreen", ArgbColor3.DarkSeaGreen);
        colorMap.Add("darkSlateBlue", ArgbColor3.DarkSlateBlue);
        colorMap.Add("darkSlateGray", ArgbColor3.DarkSlateGray);
        // As with darkGrey, the grey spelling maps to the gray value, here DarkSlateGray.
        colorMap.Add("darkSlateGrey", ArgbColor3.DarkSlateGray);
        colorMap.Add("darkTurquoise", ArgbColor3.DarkTurquoise);
        colorMap.Add("darkViolet", ArgbColor3.DarkViolet);
        colorMap.Add("deepPink", ArgbColor3.DeepPink);
        colorMap.Add("deepSkyBlue", ArgbColor3.DeepSkyBlue);
        colorMap.Add("dimGray", ArgbColor3.DimGray);
        // dimGrey returns DimGray, the same value as dimGray above.
        colorMap.Add("dimGrey", ArgbColor3.DimGray);
        // The dk entries repeat the dark colors under a short prefix, each mapping to the value of
        // its dark spelling: dkSlateGrey, darkSlateGray and darkSlateGrey all return
        // DarkSlateGray.
        colorMap.Add("dkBlue", ArgbColor3.DarkBlue);
        colorMap.Add("dkCyan", ArgbColor3.DarkCyan);
        colorMap.Add("dkGoldenrod", ArgbColor3.DarkGoldenrod);
        colorMap.Add("dkGray", ArgbColor3.DarkGray);
        colorMap.Add("dkGreen", ArgbColor3.DarkGreen);
        colorMap.Add("dkGrey", ArgbColor3.DarkGray);
        colorMap.Add("dkKhaki", ArgbColor3.DarkKhaki);
        colorMap.Add("dkMagenta", ArgbColor3.DarkMagenta);
        colorMap.Add("dkOliveGreen", ArgbColor3.DarkOliveGreen);
        colorMap.Add("dkOrange", ArgbColor3.DarkOrange);
        colorMap.Add("dkOrchid", ArgbColor3.DarkOrchid);
        colorMap.Add("dkRed", ArgbColor3.DarkRed);
        colorMap.Add("dkSalmon", ArgbColor3.DarkSalmon);
        colorMap.Add("dkSeaGreen", ArgbColor3.DarkSeaGreen);
        colorMap.Add("dkSlateBlue", ArgbColor3.DarkSlateBlue);
        colorMap.Add("dkSlateGray", ArgbColor3.DarkSlateGray);
        colorMap.Add("dkSlateGrey", ArgbColor3.DarkSlateGray);
        colorMap.Add("dkTurquoise", ArgbColor3.DarkTurquoise);
        colorMap.Add("dkViolet", ArgbColor3.DarkViolet);
        colorMap.Add("dodgerBlue", ArgbColor3.DodgerBlue);
        colorMap.Add("firebrick", ArgbColor3.Firebrick);
        colorMap.Add("floralWhite", ArgbColor3.FloralWhite);
        colorMap.Add("forestGreen", ArgbColor3.ForestGreen);
        colorMap.Add("fuchsia", ArgbColor3.Fuchsia);
        colorMap.Add("gainsboro", ArgbColor3.Gainsboro);
        colorMap.Add("ghostWhite", ArgbColor3.GhostWhite);
        colorMap.Add("gold", ArgbColor3.Gold);
        colorMap.Add("goldenrod", ArgbColor3.Goldenrod);
        colorMap.Add("gray", ArgbColor3.Gray);
        colorMap.Add("green", ArgbColor3.Green);
        colorMap.Add("greenYellow", ArgbColor3.GreenYellow);
        // grey returns Gray, the same value as gray, so lookups of either spelling agree.
        colorMap.Add("grey", ArgbColor3.Gray);
        colorMap.Add("honeydew", ArgbColor3.Honeydew);
        colorMap.Add("hotPink", ArgbColor3.HotPink);
        colorMap.Add("indianRed", ArgbColor3.IndianRed);
        colorMap.Add("indigo", ArgbColor3.Indigo);
        colorMap.Add("ivory", ArgbColor3.Ivory);
        colorMap.Add("khaki", ArgbColor3.Khaki);
        colorMap.Add("lavender", ArgbColor3.Lavender);
        colorMap.Add("lavenderBlush", ArgbColor3.LavenderBlush);
        colorMap.Add("lawnGreen", ArgbColor3.LawnGreen);
        colorMap.Add("lemonChiffon", ArgbColor3.LemonChiffon);
        colorMap.Add("lightBlue", ArgbColor3.LightBlue);
        colorMap.Add("lightCoral", ArgbColor3.LightCoral);
        colorMap.Add("lightCyan", ArgbColor3.LightCyan);
        colorMap.Add("lightGoldenrodYellow", ArgbColor3.LightGoldenrodYellow);
        colorMap.Add("lightGray", ArgbColor3.LightGray);
        colorMap.Add("lightGreen", ArgbColor3.LightGreen);
        // lightGrey returns LightGray, matching lightGray above.
        colorMap.Add("lightGrey", ArgbColor3.LightGray);
        colorMap.Add("lightPink", ArgbColor3.LightPink);
        colorMap.Add("lightSalmon", ArgbColor3.LightSalmon);
        colorMap.Add("lightSeaGreen", ArgbColor3.LightSeaGreen);
        colorMap.Add("lightSkyBlue", ArgbColor3.LightSkyBlue);
        colorMap.Add("lightSlateGray", ArgbColor3.LightSlateGray);
        // lightSlateGrey returns LightSlateGray, matching the gray spelling before it.
        colorMap.Add("lightSlateGrey", ArgbColor3.LightSlateGray);
        colorMap.Add("lightSteelBlue", ArgbColor3.LightSteelBlue);
        colorMap.Add("lightYellow", ArgbColor3.LightYellow);
        colorMap.Add("lime", ArgbColor3.Lime);
        colorMap.Add("limeGreen", ArgbColor3.LimeGreen);
        colorMap.Add("linen", ArgbColor3.Linen);
        // The lt entries repeat the light colors under a short prefix with the same values:
        // ltGrey, lightGray and lightGrey all return LightGray.
        colorMap.Add("ltBlue", ArgbColor3.LightBlue);
        colorMap.Add("ltCoral", ArgbColor3.LightCoral);
        colorMap.Add("ltCyan", ArgbColor3.LightCyan);
        colorMap.Add("ltGoldenrodYellow", ArgbColor3.LightGoldenrodYellow);
        colorMap.Add("ltGray", ArgbColor3.LightGray);
        colorMap.Add("ltGreen", ArgbColor3.LightGreen);
        colorMap.Add("ltGrey", ArgbColor3.LightGray);
        colorMap.Add("ltPink", ArgbColor3.LightPink);
        colorMap.Add("ltSalmon", ArgbColor3.LightSalmon);
        colorMap.Add("ltSeaGreen", ArgbColor3.LightSeaGreen);
        colorMap.Add("ltSkyBlue", ArgbColor3.LightSkyBlue);
        colorMap.Add("ltSlateGray", ArgbColor3.LightSlateGray);
        colorMap.Add("ltSlateGrey", ArgbColor3.LightSlateGray);
        colorMap.Add("ltSteelBlue", ArgbColor3.LightSteelBlue);
        colorMap.Add("ltYellow", ArgbColor3.LightYellow);
        colorMap.Add("magenta", ArgbColor3.Magenta);
        colorMap.Add("maroon", ArgbColor3.Maroon);
        // The med entries are short forms of the medium colors and share their values, so medBlue
        // and mediumBlue both return MediumBlue.
        colorMap.Add("medAquamarine", ArgbColor3.MediumAquamarine);
        colorMap.Add("medBlue", ArgbColor3.MediumBlue);
        // The full medium names sit between the short med forms; adding a medium color here alone
        // leaves its med form unknown to the table.
        colorMap.Add("mediumAquamarine", ArgbColor3.MediumAquamarine);
        colorMap.Add("mediumBlue", ArgbColor3.MediumBlue);
        colorMap.Add("mediumOrchid", ArgbColor3.MediumOrchid);
        colorMap.Add("mediumPurple", ArgbColor3.MediumPurple);
        colorMap.Add("mediumSeaGreen", ArgbColor3.MediumSeaGreen);
        colorMap.Add("mediumSlateBlue", ArgbColor3.MediumSlateBlue);
        colorMap.Add("mediumSpringGreen", ArgbColor3.MediumSpringGreen);
        colorMap.Add("mediumTurquoise", ArgbColor3.MediumTurquoise);
        colorMap.Add("mediumVioletRed", ArgbColor3.MediumVioletRed);
        // The rest of the med short forms, each returning the same value as the medium name it
        // abbreviates, such as medVioletRed giving MediumVioletRed.
        colorMap.Add("medOrchid", ArgbColor3.MediumOrchid);
        colorMap.Add("medPurple", ArgbColor3.MediumPurple);
        colorMap.Add("medSeaGreen", ArgbColor3.MediumSeaGreen);
        colorMap.Add("medSlateBlue", ArgbColor3.MediumSlateBlue);
        colorMap.Add("medSpringGreen", ArgbColor3.MediumSpringGreen);
        colorMap.Add("medTurquoise", ArgbColor3.MediumTurquoise);
        colorMap.Add("medVioletRed", ArgbColor3.MediumVioletRed);
        colorMap.Add("midnightBlue", ArgbColor3.MidnightBlue);
        colorMap.Add("mintCream", ArgbColor3.MintCream);
        colorMap.Add("mistyRose", ArgbColor3.MistyRose);
        colorMap.Add("moccasin", ArgbColor3.Moccasin);
        colorMap.Add("navajoWhite", ArgbColor3.NavajoWhite);
        colorMap.Add("navy", ArgbColor3.Navy);
        colorMap.Add("oldLace", ArgbColor3.OldLace);
        colorMap.Add("olive", ArgbColor3.Olive);
        colorMap.Add("oliveDrab", ArgbColor3.OliveDrab);
        colorMap.Add("orange", ArgbColor3.Orange);
        colorMap.Add("orangeRed", ArgbColor3.OrangeRed);
        colorMap.Add("orchid", ArgbColor3.Orchid);
        colorMap.Add("paleGoldenrod", ArgbColor3.PaleGoldenrod);
        colorMap.Add("paleGreen", ArgbColor3.PaleGreen);
        colorMap.Add("paleTurquoise", ArgbColor3.PaleTurquoise);
        colorMap.Add("paleVioletRed", ArgbColor3.PaleVioletRed);
        colorMap.Add("papayaWhip", ArgbColor3.PapayaWhip);
        colorMap.Add("peachPuff", ArgbColor3.PeachPuff);
        colorMap.Add("peru", ArgbColor3.Peru);
        colorMap.Add("pink", ArgbColor3.Pink);
        colorMap.Add("plum", ArgbColor3.Plum);
        colorMap.Add("powderBlue", ArgbColor3.PowderBlue);
        colorMap.Add("purple", ArgbColor3.Purple);
        colorMap.Add("red", ArgbColor3.Red);
        colorMap.Add("rosyBrown", ArgbColor3.RosyBrown);
        colorMap.Add("royalBlue", ArgbColor3.RoyalBlue);
        colorMap.Add("saddleBrown", ArgbColor3.SaddleBrown);
        colorMap.Add("salmon", ArgbColor3.Salmon);
        colorMap.Add("sandyBrown", ArgbColor3.SandyBrown);
        colorMap.Add("seaGreen", ArgbColor3.SeaGreen);
        colorMap.Add("seaShell", ArgbColor3.SeaShell);
        colorMap.Add("sienna", ArgbColor3.Sienna);
        colorMap.Add("silver", ArgbColor3.Silver);
        colorMap.Add("skyBlue", ArgbColor3.SkyBlue);
        colorMap.Add("slateBlue", ArgbColor3.SlateBlue);
        colorMap.Add("slateGray", ArgbColor3.SlateGray);
        // slateGrey returns SlateGray, like slateGray above.
        colorMap.Add("slateGrey", ArgbColor3.SlateGray);
        colorMap.Add("snow", ArgbColor3.Snow);
        colorMap.Add("springGreen", ArgbColor3.SpringGreen);
        colorMap.Add("steelBlue", ArgbColor3.SteelBlue);
        colorMap.Add("tan", ArgbColor3.Tan);
        colorMap.Add("teal", ArgbColor3.Teal);
        colorMap.Add("thistle", ArgbColor3.Thistle);
        colorMap.Add("tomato", ArgbColor3.Tomato);
        colorMap.Add("turquoise", ArgbColor3.Turquoise);
        colorMap.Add("violet", ArgbColor3.Violet);
        colorMap.Add("wheat", ArgbColor3.Wheat);
        colorMap.Add("white", ArgbColor3.White);
        colorMap.Add("whiteSmoke", ArgbColor3.WhiteSmoke);
        colorMap.Add("yellow", ArgbColor3.Yellow);
        colorMap.Add("yellowGreen", ArgbColor3.YellowGreen);
        
        return colorMap;
    }
    
    /// <summary>
    /// Filled once by InstantiateMap when the type initializes, and afterwards only read, so all
    /// calls share the same table.
    /// </summary>
    private static readonly StringKeyDictionary<ArgbColor3> ColorMap = InstantiateMap();
    
    /// <summary>
    /// Names must be spelled as the keys above, for example darkGrey or ltBlue; a null from the
    /// lookup becomes ArgbColor3.Empty, so callers get Empty rather than null.
    /// </summary>
    public static ArgbColor3 GetNamedColor(string colorName)
    {
        ArgbColor3 retval = ColorMap[colorName];
        if (retval == null)
        {
            return ArgbColor3.Empty;
        }
        return retval;
    }
}
