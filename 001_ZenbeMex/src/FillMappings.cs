/// <summary>
/// Translates between the drawing library's fill enums (preset textures, pattern types, texture
/// alignments), System.Drawing hatch styles, StringTable lookup strings, fallback colors and theme
/// colors, and loads texture and preset image bytes from embedded resources. Most members are
/// switch tables, and several come in pairs meant to be used together, such as
/// PatternFromHatchStyle with HatchStyleFromPattern, or AlignmentFromCode with AlignmentToCode. The
/// two image loaders share one lazily created byte cache from GetCache and fill it through
/// LoadResourceBytes, which turns any load failure into an empty array. Theme lookups go through
/// ResolveThemeColor, which falls back to one default theme that GetDefaultTheme builds on first
/// need and keeps in a static field. The color helpers round through RoundToInt so that halves go
/// away from zero.
/// </summary>
internal static class FillMappings {
    /// <summary>
    /// Theme used whenever a caller passes a null theme; it stays null until GetDefaultTheme first
    /// needs it and is then reused by every later null-theme call.
    /// </summary>
    private static global::ZenbeMex.Themes.Theme defaultTheme;
    /// <summary>
    /// Image bytes loaded so far, keyed by the name passed to LoadTextureBytes or
    /// LoadPresetImageBytes; GetCache creates it lazily and nothing in this class ever clears it.
    /// </summary>
    private static StringKeyedDictionary<byte[]> imageCache;
    /// <summary>
    /// Lock taken by GetDefaultTheme while it assigns defaultTheme.
    /// </summary>
    private static readonly object themeLock = new object();
    /// <summary>
    /// Lock taken by GetCache only for the one-time creation of imageCache.
    /// </summary>
    private static readonly object cacheLock = new object();
    /// <summary>
    /// Maps an integer code to a preset texture, one code per each of the 24 named textures. Any
    /// code not listed, zero included, gives PresetTexture.None rather than an error, so callers
    /// must check for None before passing the result on to GetPresetTextureKey or
    /// GetPresetTextureTitle, which throw on None.
    /// </summary>
    internal static global::ZenbeMex.Drawing.PresetTexture ParsePresetTexture(int d)
    {
        switch ((d)) {
        case 117884837: return ZenbeMex.Drawing.PresetTexture.MediumWood;
        case 167950425: return ZenbeMex.Drawing.PresetTexture.PurpleMesh;
        case 435772622: return ZenbeMex.Drawing.PresetTexture.Bouquet;
        case 580622167: return ZenbeMex.Drawing.PresetTexture.GreenMarble;
        case 732990073: return ZenbeMex.Drawing.PresetTexture.Stationery;
        case 1238806992: return ZenbeMex.Drawing.PresetTexture.Denim;
        case 1265578227: return ZenbeMex.Drawing.PresetTexture.BlueTissuePaper;
        case 1363902298: return ZenbeMex.Drawing.PresetTexture.RecycledPaper;
        case 1376628040: return ZenbeMex.Drawing.PresetTexture.Granite;
        case 1616950334: return ZenbeMex.Drawing.PresetTexture.BrownMarble;
        case 1905506180: return ZenbeMex.Drawing.PresetTexture.Oak;
        case 1956607870: return ZenbeMex.Drawing.PresetTexture.Canvas;
        case 2063077389: return ZenbeMex.Drawing.PresetTexture.WaterDroplets;
        case 2106835803: return ZenbeMex.Drawing.PresetTexture.Cork;
        case -2101496606: return ZenbeMex.Drawing.PresetTexture.Papyrus;
        case -1437275498: return ZenbeMex.Drawing.PresetTexture.WhiteMarble;
        case -1407464916: return ZenbeMex.Drawing.PresetTexture.PaperBag;
        case -1299543104: return ZenbeMex.Drawing.PresetTexture.Sand;
        case -994115862: return ZenbeMex.Drawing.PresetTexture.FishFossil;
        case -968723007: return ZenbeMex.Drawing.PresetTexture.Parchment;
        case -644631200: return ZenbeMex.Drawing.PresetTexture.WovenMat;
        case -444055046: return ZenbeMex.Drawing.PresetTexture.PinkTissuePaper;
        case -138862260: return ZenbeMex.Drawing.PresetTexture.Newsprint;
        case -85068313: return ZenbeMex.Drawing.PresetTexture.Walnut;
        }
        return ZenbeMex.Drawing.PresetTexture.None;
    }
    /// <summary>
    /// Returns the StringTable entry used as the lookup key for a preset texture, with a case for
    /// each of the 24 named textures. None, or any other value, falls through to the
    /// ArgumentOutOfRangeException below, so an unchecked None from ParsePresetTexture fails here.
    /// </summary>
    internal static string GetPresetTextureKey(global::ZenbeMex.Drawing.PresetTexture d)
    {
        switch ((d)) {
        case ZenbeMex.Drawing.PresetTexture.BlueTissuePaper: return StringTable.cgza(1247247227);
        case ZenbeMex.Drawing.PresetTexture.Bouquet: return StringTable.cgza(1247247213);
        case ZenbeMex.Drawing.PresetTexture.BrownMarble: return StringTable.cgza(1247247199);
        case ZenbeMex.Drawing.PresetTexture.Canvas: return StringTable.cgza(1247205065);
        case ZenbeMex.Drawing.PresetTexture.Cork: return StringTable.cgza(1247247181);
        case ZenbeMex.Drawing.PresetTexture.Denim: return StringTable.cgza(1247247162);
        case ZenbeMex.Drawing.PresetTexture.FishFossil: return StringTable.cgza(1247247158);
        case ZenbeMex.Drawing.PresetTexture.Granite: return StringTable.cgza(1247247141);
        case ZenbeMex.Drawing.PresetTexture.GreenMarble: return StringTable.cgza(1247247127);
        case ZenbeMex.Drawing.PresetTexture.MediumWood: return StringTable.cgza(1247247109);
        case ZenbeMex.Drawing.PresetTexture.Newsprint: return StringTable.cgza(1247247092);
        case ZenbeMex.Drawing.PresetTexture.Oak: return StringTable.cgza(1247247076);
        case ZenbeMex.Drawing.PresetTexture.PaperBag: return StringTable.cgza(1247247058);
        case ZenbeMex.Drawing.PresetTexture.Papyrus: return StringTable.cgza(1247247043);
        case ZenbeMex.Drawing.PresetTexture.Parchment: return StringTable.cgza(1247247037);
        case ZenbeMex.Drawing.PresetTexture.PinkTissuePaper: return StringTable.cgza(1247247021);
        case ZenbeMex.Drawing.PresetTexture.PurpleMesh: return StringTable.cgza(1247246999);
        case ZenbeMex.Drawing.PresetTexture.RecycledPaper: return StringTable.cgza(1247246982);
        case ZenbeMex.Drawing.PresetTexture.Sand: return StringTable.cgza(1247246954);
        case ZenbeMex.Drawing.PresetTexture.Stationery: return StringTable.cgza(1247246951);
        case ZenbeMex.Drawing.PresetTexture.Walnut: return StringTable.cgza(1247246934);
        case ZenbeMex.Drawing.PresetTexture.WaterDroplets: return StringTable.cgza(1247246913);
        case ZenbeMex.Drawing.PresetTexture.WhiteMarble: return StringTable.cgza(1247246901);
        case ZenbeMex.Drawing.PresetTexture.WovenMat: return StringTable.cgza(1247246875);
        }
        throw new global::System.ArgumentOutOfRangeException(StringTable.cgza(1247246868), StringTable.cgza(1247268571));
    }
    /// <summary>
    /// Returns the StringTable key for a pattern type, with a case for each named pattern, and
    /// Cross and LargeGrid as separate entries. None or any unlisted value reaches the throw at the
    /// end, so the None results of PatternFromHatchStyle and PatternFromImageData must be filtered
    /// out before calling this.
    /// </summary>
    internal static string GetPatternKey(global::ZenbeMex.Drawing.PatternType d)
    {
        switch ((d)) {
        case ZenbeMex.Drawing.PatternType.Cross: return StringTable.cgza(1247246658);
        case ZenbeMex.Drawing.PatternType.DarkDownwardDiagonal: return StringTable.cgza(1247246654);
        case ZenbeMex.Drawing.PatternType.DarkHorizontal: return StringTable.cgza(1247246619);
        case ZenbeMex.Drawing.PatternType.DarkUpwardDiagonal: return StringTable.cgza(1247246606);
        case ZenbeMex.Drawing.PatternType.DarkVertical: return StringTable.cgza(1247246581);
        case ZenbeMex.Drawing.PatternType.DashedDownwardDiagonal: return StringTable.cgza(1247246554);
        case ZenbeMex.Drawing.PatternType.DashedHorizontal: return StringTable.cgza(1247246533);
        case ZenbeMex.Drawing.PatternType.DashedUpwardDiagonal: return StringTable.cgza(1247246510);
        case ZenbeMex.Drawing.PatternType.DashedVertical: return StringTable.cgza(1247246475);
        case ZenbeMex.Drawing.PatternType.DiagonalBrick: return StringTable.cgza(1247246462);
        case ZenbeMex.Drawing.PatternType.DiagonalCross: return StringTable.cgza(1247246434);
        case ZenbeMex.Drawing.PatternType.Divot: return StringTable.cgza(1247246422);
        case ZenbeMex.Drawing.PatternType.DottedDiamond: return StringTable.cgza(1247246402);
        case ZenbeMex.Drawing.PatternType.DottedGrid: return StringTable.cgza(1247246390);
        case ZenbeMex.Drawing.PatternType.DownwardDiagonal: return StringTable.cgza(1247246373);
        case ZenbeMex.Drawing.PatternType.Horizontal: return StringTable.cgza(1247246350);
        case ZenbeMex.Drawing.PatternType.HorizontalBrick: return StringTable.cgza(1247248381);
        case ZenbeMex.Drawing.PatternType.LargeCheckerBoard: return StringTable.cgza(1247248359);
        case ZenbeMex.Drawing.PatternType.LargeConfetti: return StringTable.cgza(1247248335);
        case ZenbeMex.Drawing.PatternType.LargeGrid: return StringTable.cgza(1247248307);
        case ZenbeMex.Drawing.PatternType.LightDownwardDiagonal: return StringTable.cgza(1247248291);
        case ZenbeMex.Drawing.PatternType.LightHorizontal: return StringTable.cgza(1247248271);
        case ZenbeMex.Drawing.PatternType.LightUpwardDiagonal: return StringTable.cgza(1247248241);
        case ZenbeMex.Drawing.PatternType.LightVertical: return StringTable.cgza(1247248223);
        case ZenbeMex.Drawing.PatternType.NarrowHorizontal: return StringTable.cgza(1247248195);
        case ZenbeMex.Drawing.PatternType.NarrowVertical: return StringTable.cgza(1247248180);
        case ZenbeMex.Drawing.PatternType.OutlinedDiamond: return StringTable.cgza(1247248159);
        case ZenbeMex.Drawing.PatternType.Plaid: return StringTable.cgza(1247248129);
        // The Percent cases sit outside alphabetical order, with Percent5 after Percent40; order
        // has no effect in a switch, so a new case can go anywhere in the list.
        case ZenbeMex.Drawing.PatternType.Percent10: return StringTable.cgza(1247246834);
        case ZenbeMex.Drawing.PatternType.Percent20: return StringTable.cgza(1247246818);
        case ZenbeMex.Drawing.PatternType.Percent25: return StringTable.cgza(1247246802);
        case ZenbeMex.Drawing.PatternType.Percent30: return StringTable.cgza(1247246786);
        case ZenbeMex.Drawing.PatternType.Percent40: return StringTable.cgza(1247246770);
        case ZenbeMex.Drawing.PatternType.Percent5: return StringTable.cgza(1247246849);
        case ZenbeMex.Drawing.PatternType.Percent50: return StringTable.cgza(1247246754);
        case ZenbeMex.Drawing.PatternType.Percent60: return StringTable.cgza(1247246738);
        case ZenbeMex.Drawing.PatternType.Percent70: return StringTable.cgza(1247246722);
        case ZenbeMex.Drawing.PatternType.Percent75: return StringTable.cgza(1247246706);
        case ZenbeMex.Drawing.PatternType.Percent80: return StringTable.cgza(1247246690);
        case ZenbeMex.Drawing.PatternType.Percent90: return StringTable.cgza(1247246674);
        case ZenbeMex.Drawing.PatternType.Shingle: return StringTable.cgza(1247248125);
        case ZenbeMex.Drawing.PatternType.SmallCheckerBoard: return StringTable.cgza(1247248111);
        case ZenbeMex.Drawing.PatternType.SmallConfetti: return StringTable.cgza(1247248087);
        case ZenbeMex.Drawing.PatternType.SmallGrid: return StringTable.cgza(1247248059);
        case ZenbeMex.Drawing.PatternType.SolidDiamond: return StringTable.cgza(1247248043);
        case ZenbeMex.Drawing.PatternType.Sphere: return StringTable.cgza(1247248024);
        case ZenbeMex.Drawing.PatternType.Trellis: return StringTable.cgza(1247248011);
        case ZenbeMex.Drawing.PatternType.UpwardDiagonal: return StringTable.cgza(1247248005);
        case ZenbeMex.Drawing.PatternType.Vertical: return StringTable.cgza(1247247976);
        case ZenbeMex.Drawing.PatternType.Wave: return StringTable.cgza(1247247961);
        case ZenbeMex.Drawing.PatternType.Weave: return StringTable.cgza(1247247958);
        case ZenbeMex.Drawing.PatternType.WideDownwardDiagonal: return StringTable.cgza(1247247938);
        case ZenbeMex.Drawing.PatternType.WideUpwardDiagonal: return StringTable.cgza(1247247919);
        case ZenbeMex.Drawing.PatternType.ZigZag: return StringTable.cgza(1247247894);
        }
        throw new global::System.ArgumentOutOfRangeException(StringTable.cgza(1247247873), StringTable.cgza(1247247870));
    }
    /// <summary>
    /// Works out a pattern type from raw pattern bytes. EnumTextCodec.ParseHatchStyleBytes gives a
    /// first guess, and for any style other than the five plain line styles tested below, that
    /// guess is translated by PatternFromHatchStyle and returned at once.
    /// </summary>
    internal static global::ZenbeMex.Drawing.PatternType PatternFromImageData(byte[] d)
    {
        global::System.Drawing.Drawing2D.HatchStyle e = EnumTextCodec.ParseHatchStyleBytes(d);
        // For Horizontal, Vertical, BackwardDiagonal, ForwardDiagonal and DiagonalCross the parsed
        // style is not used further. The answer comes only from the hash switch below, so bytes
        // that parse to one of these five but hash to an unlisted value give None even though a
        // style was recognised.
        if (!(e == global::System.Drawing.Drawing2D.HatchStyle.Horizontal || e == global::System.Drawing.Drawing2D.HatchStyle.Vertical || e == global::System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal || e == global::System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal || e == global::System.Drawing.Drawing2D.HatchStyle.DiagonalCross)) return PatternFromHatchStyle(e);
        // Takes GetHashCode of the value that DigestHelper.bvoo returns for the same bytes and
        // matches it against five fixed values, each tied to one of the five line patterns.
        // Another byte form of these patterns would need its own case here.
        switch ((DigestHelper.bvoo(d).GetHashCode())) {
        case -1036026683: return ZenbeMex.Drawing.PatternType.DownwardDiagonal;
        case -1517391564: return ZenbeMex.Drawing.PatternType.Horizontal;
        case -2040599672: return ZenbeMex.Drawing.PatternType.Vertical;
        case 337800898: return ZenbeMex.Drawing.PatternType.UpwardDiagonal;
        case 599498664: return ZenbeMex.Drawing.PatternType.DiagonalCross;
        }
        // Reached only when none of the five hashes matches.
        return ZenbeMex.Drawing.PatternType.None;
    }
    /// <summary>
    /// Returns the display title for a preset texture. For Bouquet, Canvas, Cork, Denim, Granite,
    /// Newsprint, Oak, Papyrus, Parchment, Sand, Stationery and Walnut it reads the same table
    /// entry as GetPresetTextureKey, and the other twelve textures use entries of their own.
    /// </summary>
    internal static string GetPresetTextureTitle(global::ZenbeMex.Drawing.PresetTexture d)
    {
        switch ((d)) {
        case ZenbeMex.Drawing.PresetTexture.BlueTissuePaper: return StringTable.cgza(1247247817);
        case ZenbeMex.Drawing.PresetTexture.Bouquet: return StringTable.cgza(1247247213);
        case ZenbeMex.Drawing.PresetTexture.BrownMarble: return StringTable.cgza(1247247793);
        case ZenbeMex.Drawing.PresetTexture.Canvas: return StringTable.cgza(1247205065);
        case ZenbeMex.Drawing.PresetTexture.Cork: return StringTable.cgza(1247247181);
        case ZenbeMex.Drawing.PresetTexture.Denim: return StringTable.cgza(1247247162);
        case ZenbeMex.Drawing.PresetTexture.FishFossil: return StringTable.cgza(1247247782);
        case ZenbeMex.Drawing.PresetTexture.Granite: return StringTable.cgza(1247247141);
        case ZenbeMex.Drawing.PresetTexture.GreenMarble: return StringTable.cgza(1247247764);
        case ZenbeMex.Drawing.PresetTexture.MediumWood: return StringTable.cgza(1247247737);
        case ZenbeMex.Drawing.PresetTexture.Newsprint: return StringTable.cgza(1247247092);
        case ZenbeMex.Drawing.PresetTexture.Oak: return StringTable.cgza(1247247076);
        case ZenbeMex.Drawing.PresetTexture.PaperBag: return StringTable.cgza(1247247727);
        case ZenbeMex.Drawing.PresetTexture.Papyrus: return StringTable.cgza(1247247043);
        case ZenbeMex.Drawing.PresetTexture.Parchment: return StringTable.cgza(1247247037);
        case ZenbeMex.Drawing.PresetTexture.PinkTissuePaper: return StringTable.cgza(1247247711);
        case ZenbeMex.Drawing.PresetTexture.PurpleMesh: return StringTable.cgza(1247247687);
        case ZenbeMex.Drawing.PresetTexture.RecycledPaper: return StringTable.cgza(1247247669);
        case ZenbeMex.Drawing.PresetTexture.Sand: return StringTable.cgza(1247246954);
        case ZenbeMex.Drawing.PresetTexture.Stationery: return StringTable.cgza(1247246951);
        case ZenbeMex.Drawing.PresetTexture.Walnut: return StringTable.cgza(1247246934);
        case ZenbeMex.Drawing.PresetTexture.WaterDroplets: return StringTable.cgza(1247247640);
        case ZenbeMex.Drawing.PresetTexture.WhiteMarble: return StringTable.cgza(1247247619);
        case ZenbeMex.Drawing.PresetTexture.WovenMat: return StringTable.cgza(1247247600);
        }
        // As in GetPresetTextureKey, None or an unlisted value throws; the message argument is the
        // same table entry as there, while the first argument differs.
        throw new global::System.ArgumentOutOfRangeException(StringTable.cgza(1247247584), StringTable.cgza(1247268571));
    }
    /// <summary>
    /// Gives a fallback color for a preset texture, built from three integer components passed to
    /// ColorValue.azgv. Several textures share a value: Canvas, Parchment and Stationery all give
    /// (255, 255, 204), and BrownMarble and Walnut both give (102, 51, 0). Callers must handle a
    /// null result.
    /// </summary>
    internal static ColorValue GetPresetTextureColor(global::ZenbeMex.Drawing.PresetTexture d)
    {
        switch ((d)) {
        case ZenbeMex.Drawing.PresetTexture.BlueTissuePaper: return ColorValue.azgv(204, 236, 255);
        case ZenbeMex.Drawing.PresetTexture.Bouquet: return ColorValue.azgv(204, 204, 255);
        case ZenbeMex.Drawing.PresetTexture.BrownMarble: return ColorValue.azgv(102, 51, 0);
        case ZenbeMex.Drawing.PresetTexture.Canvas: return ColorValue.azgv(255, 255, 204);
        case ZenbeMex.Drawing.PresetTexture.Cork: return ColorValue.azgv(153, 102, 0);
        case ZenbeMex.Drawing.PresetTexture.Denim: return ColorValue.azgv(102, 153, 255);
        // FishFossil, Oak, PaperBag and Papyrus fall through to share the single color on the
        // Papyrus line.
        case ZenbeMex.Drawing.PresetTexture.FishFossil:
        case ZenbeMex.Drawing.PresetTexture.Oak:
        case ZenbeMex.Drawing.PresetTexture.PaperBag:
        case ZenbeMex.Drawing.PresetTexture.Papyrus: return ColorValue.azgv(255, 204, 153);
        case ZenbeMex.Drawing.PresetTexture.Granite: return ColorValue.azgv(221, 221, 221);
        case ZenbeMex.Drawing.PresetTexture.GreenMarble: return ColorValue.azgv(0, 102, 0);
        case ZenbeMex.Drawing.PresetTexture.MediumWood: return ColorValue.azgv(153, 102, 51);
        case ZenbeMex.Drawing.PresetTexture.Newsprint: return ColorValue.azgv(248, 248, 248);
        case ZenbeMex.Drawing.PresetTexture.Parchment: return ColorValue.azgv(255, 255, 204);
        case ZenbeMex.Drawing.PresetTexture.PinkTissuePaper: return ColorValue.azgv(255, 204, 204);
        case ZenbeMex.Drawing.PresetTexture.PurpleMesh: return ColorValue.azgv(153, 0, 204);
        // RecycledPaper and WhiteMarble have no color and return null, the same as None and any
        // unlisted value at the end.
        case ZenbeMex.Drawing.PresetTexture.RecycledPaper:
        case ZenbeMex.Drawing.PresetTexture.WhiteMarble: return null;
        // Sand is the only case that returns a predefined ColorValue member instead of building
        // one from components.
        case ZenbeMex.Drawing.PresetTexture.Sand: return ColorValue.azfz;
        case ZenbeMex.Drawing.PresetTexture.Stationery: return ColorValue.azgv(255, 255, 204);
        case ZenbeMex.Drawing.PresetTexture.Walnut: return ColorValue.azgv(102, 51, 0);
        case ZenbeMex.Drawing.PresetTexture.WaterDroplets: return ColorValue.azgv(204, 255, 255);
        case ZenbeMex.Drawing.PresetTexture.WovenMat: return ColorValue.azgv(255, 204, 102);
        }
        return null;
    }
    /// <summary>
    /// Returns texture bytes for the name d, loading them on a cache miss from the embedded
    /// resource whose name comes from formatting a StringTable pattern with d. A null or empty
    /// cache entry counts as a miss, so a failed load, which LoadResourceBytes reports as an empty
    /// array, is stored but retried on the next call rather than remembered. The cache key is d
    /// alone and is shared with LoadPresetImageBytes, so the same name passed to both returns
    /// whichever non-empty bytes were stored first.
    /// </summary>
    internal static byte[] LoadTextureBytes(string d)
    {
        // GetCache is called on every access, which makes sure the dictionary exists before it is
        // indexed.
        byte[] e = GetCache()[d];
        if (e == null || e.Length == 0) {
            e = LoadResourceBytes(string.Format(StringTable.cgza(1247247581), d));
            // Stores the result even when it is empty, replacing any earlier entry under the same
            // key.
            GetCache()[d] = e;
        }
        return e;
    }
    /// <summary>
    /// Works like LoadTextureBytes but builds the resource name from a different StringTable
    /// pattern; the miss-and-retry rule and the shared cache key apply in the same way.
    /// </summary>
    internal static byte[] LoadPresetImageBytes(string d)
    {
        byte[] e = GetCache()[d];
        if (e == null || e.Length == 0) {
            e = LoadResourceBytes(string.Format(StringTable.cgza(1247247520), d));
            GetCache()[d] = e;
        }
        return e;
    }
    /// <summary>
    /// Converts a System.Drawing hatch style to a pattern type. BackwardDiagonal maps to
    /// DownwardDiagonal, ForwardDiagonal to UpwardDiagonal, and HatchStyle.Cross to LargeGrid
    /// rather than PatternType.Cross; any style without a case returns None.
    /// </summary>
    internal static global::ZenbeMex.Drawing.PatternType PatternFromHatchStyle(global::System.Drawing.Drawing2D.HatchStyle d)
    {
        switch ((d)) {
        case System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal: return ZenbeMex.Drawing.PatternType.DownwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal: return ZenbeMex.Drawing.PatternType.UpwardDiagonal;
        // Together with HatchStyleFromPattern this makes a round trip lossy for one value:
        // PatternType.Cross becomes HatchStyle.Cross and comes back as LargeGrid.
        case System.Drawing.Drawing2D.HatchStyle.Cross: return ZenbeMex.Drawing.PatternType.LargeGrid;
        case System.Drawing.Drawing2D.HatchStyle.Horizontal: return ZenbeMex.Drawing.PatternType.Horizontal;
        case System.Drawing.Drawing2D.HatchStyle.Vertical: return ZenbeMex.Drawing.PatternType.Vertical;
        case System.Drawing.Drawing2D.HatchStyle.DiagonalCross: return ZenbeMex.Drawing.PatternType.DiagonalCross;
        case System.Drawing.Drawing2D.HatchStyle.Percent05: return ZenbeMex.Drawing.PatternType.Percent5;
        case System.Drawing.Drawing2D.HatchStyle.Percent10: return ZenbeMex.Drawing.PatternType.Percent10;
        case System.Drawing.Drawing2D.HatchStyle.Percent20: return ZenbeMex.Drawing.PatternType.Percent20;
        case System.Drawing.Drawing2D.HatchStyle.Percent25: return ZenbeMex.Drawing.PatternType.Percent25;
        case System.Drawing.Drawing2D.HatchStyle.Percent30: return ZenbeMex.Drawing.PatternType.Percent30;
        case System.Drawing.Drawing2D.HatchStyle.Percent40: return ZenbeMex.Drawing.PatternType.Percent40;
        case System.Drawing.Drawing2D.HatchStyle.Percent50: return ZenbeMex.Drawing.PatternType.Percent50;
        case System.Drawing.Drawing2D.HatchStyle.Percent60: return ZenbeMex.Drawing.PatternType.Percent60;
        case System.Drawing.Drawing2D.HatchStyle.Percent70: return ZenbeMex.Drawing.PatternType.Percent70;
        case System.Drawing.Drawing2D.HatchStyle.Percent75: return ZenbeMex.Drawing.PatternType.Percent75;
        case System.Drawing.Drawing2D.HatchStyle.Percent80: return ZenbeMex.Drawing.PatternType.Percent80;
        case System.Drawing.Drawing2D.HatchStyle.Percent90: return ZenbeMex.Drawing.PatternType.Percent90;
        case System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal: return ZenbeMex.Drawing.PatternType.LightDownwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal: return ZenbeMex.Drawing.PatternType.LightUpwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal: return ZenbeMex.Drawing.PatternType.DarkDownwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal: return ZenbeMex.Drawing.PatternType.DarkUpwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal: return ZenbeMex.Drawing.PatternType.WideDownwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal: return ZenbeMex.Drawing.PatternType.WideUpwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.LightVertical: return ZenbeMex.Drawing.PatternType.LightVertical;
        case System.Drawing.Drawing2D.HatchStyle.LightHorizontal: return ZenbeMex.Drawing.PatternType.LightHorizontal;
        case System.Drawing.Drawing2D.HatchStyle.NarrowVertical: return ZenbeMex.Drawing.PatternType.NarrowVertical;
        case System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal: return ZenbeMex.Drawing.PatternType.NarrowHorizontal;
        case System.Drawing.Drawing2D.HatchStyle.DarkVertical: return ZenbeMex.Drawing.PatternType.DarkVertical;
        case System.Drawing.Drawing2D.HatchStyle.DarkHorizontal: return ZenbeMex.Drawing.PatternType.DarkHorizontal;
        case System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal: return ZenbeMex.Drawing.PatternType.DashedDownwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal: return ZenbeMex.Drawing.PatternType.DashedUpwardDiagonal;
        case System.Drawing.Drawing2D.HatchStyle.DashedHorizontal: return ZenbeMex.Drawing.PatternType.DashedHorizontal;
        case System.Drawing.Drawing2D.HatchStyle.DashedVertical: return ZenbeMex.Drawing.PatternType.DashedVertical;
        case System.Drawing.Drawing2D.HatchStyle.SmallConfetti: return ZenbeMex.Drawing.PatternType.SmallConfetti;
        case System.Drawing.Drawing2D.HatchStyle.LargeConfetti: return ZenbeMex.Drawing.PatternType.LargeConfetti;
        case System.Drawing.Drawing2D.HatchStyle.ZigZag: return ZenbeMex.Drawing.PatternType.ZigZag;
        case System.Drawing.Drawing2D.HatchStyle.Wave: return ZenbeMex.Drawing.PatternType.Wave;
        case System.Drawing.Drawing2D.HatchStyle.DiagonalBrick: return ZenbeMex.Drawing.PatternType.DiagonalBrick;
        case System.Drawing.Drawing2D.HatchStyle.HorizontalBrick: return ZenbeMex.Drawing.PatternType.HorizontalBrick;
        case System.Drawing.Drawing2D.HatchStyle.Weave: return ZenbeMex.Drawing.PatternType.Weave;
        case System.Drawing.Drawing2D.HatchStyle.Plaid: return ZenbeMex.Drawing.PatternType.Plaid;
        case System.Drawing.Drawing2D.HatchStyle.Divot: return ZenbeMex.Drawing.PatternType.Divot;
        case System.Drawing.Drawing2D.HatchStyle.DottedGrid: return ZenbeMex.Drawing.PatternType.DottedGrid;
        case System.Drawing.Drawing2D.HatchStyle.DottedDiamond: return ZenbeMex.Drawing.PatternType.DottedDiamond;
        case System.Drawing.Drawing2D.HatchStyle.Shingle: return ZenbeMex.Drawing.PatternType.Shingle;
        case System.Drawing.Drawing2D.HatchStyle.Trellis: return ZenbeMex.Drawing.PatternType.Trellis;
        case System.Drawing.Drawing2D.HatchStyle.Sphere: return ZenbeMex.Drawing.PatternType.Sphere;
        case System.Drawing.Drawing2D.HatchStyle.SmallGrid: return ZenbeMex.Drawing.PatternType.SmallGrid;
        case System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard: return ZenbeMex.Drawing.PatternType.SmallCheckerBoard;
        case System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard: return ZenbeMex.Drawing.PatternType.LargeCheckerBoard;
        case System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond: return ZenbeMex.Drawing.PatternType.OutlinedDiamond;
        case System.Drawing.Drawing2D.HatchStyle.SolidDiamond: return ZenbeMex.Drawing.PatternType.SolidDiamond;
        }
        return ZenbeMex.Drawing.PatternType.None;
    }
    /// <summary>
    /// Reverse of PatternFromHatchStyle, used to get a drawable style. Both Cross and LargeGrid
    /// give HatchStyle.Cross, DownwardDiagonal gives BackwardDiagonal, UpwardDiagonal gives
    /// ForwardDiagonal, and every other named pattern maps to the style of the same name, with
    /// Percent5 going to Percent05.
    /// </summary>
    internal static global::System.Drawing.Drawing2D.HatchStyle HatchStyleFromPattern(global::ZenbeMex.Drawing.PatternType d)
    {
        switch ((d)) {
        case ZenbeMex.Drawing.PatternType.Cross: return System.Drawing.Drawing2D.HatchStyle.Cross;
        case ZenbeMex.Drawing.PatternType.DarkDownwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal;
        case ZenbeMex.Drawing.PatternType.DarkHorizontal: return System.Drawing.Drawing2D.HatchStyle.DarkHorizontal;
        case ZenbeMex.Drawing.PatternType.DarkUpwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal;
        case ZenbeMex.Drawing.PatternType.DarkVertical: return System.Drawing.Drawing2D.HatchStyle.DarkVertical;
        case ZenbeMex.Drawing.PatternType.DashedDownwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal;
        case ZenbeMex.Drawing.PatternType.DashedHorizontal: return System.Drawing.Drawing2D.HatchStyle.DashedHorizontal;
        case ZenbeMex.Drawing.PatternType.DashedUpwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal;
        case ZenbeMex.Drawing.PatternType.DashedVertical: return System.Drawing.Drawing2D.HatchStyle.DashedVertical;
        case ZenbeMex.Drawing.PatternType.DiagonalBrick: return System.Drawing.Drawing2D.HatchStyle.DiagonalBrick;
        case ZenbeMex.Drawing.PatternType.DiagonalCross: return System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
        case ZenbeMex.Drawing.PatternType.Divot: return System.Drawing.Drawing2D.HatchStyle.Divot;
        case ZenbeMex.Drawing.PatternType.DottedDiamond: return System.Drawing.Drawing2D.HatchStyle.DottedDiamond;
        case ZenbeMex.Drawing.PatternType.DottedGrid: return System.Drawing.Drawing2D.HatchStyle.DottedGrid;
        case ZenbeMex.Drawing.PatternType.DownwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
        case ZenbeMex.Drawing.PatternType.Horizontal: return System.Drawing.Drawing2D.HatchStyle.Horizontal;
        case ZenbeMex.Drawing.PatternType.HorizontalBrick: return System.Drawing.Drawing2D.HatchStyle.HorizontalBrick;
        case ZenbeMex.Drawing.PatternType.LargeCheckerBoard: return System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard;
        case ZenbeMex.Drawing.PatternType.LargeConfetti: return System.Drawing.Drawing2D.HatchStyle.LargeConfetti;
        case ZenbeMex.Drawing.PatternType.LargeGrid: return System.Drawing.Drawing2D.HatchStyle.Cross;
        case ZenbeMex.Drawing.PatternType.LightDownwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal;
        case ZenbeMex.Drawing.PatternType.LightHorizontal: return System.Drawing.Drawing2D.HatchStyle.LightHorizontal;
        case ZenbeMex.Drawing.PatternType.LightUpwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal;
        case ZenbeMex.Drawing.PatternType.LightVertical: return System.Drawing.Drawing2D.HatchStyle.LightVertical;
        case ZenbeMex.Drawing.PatternType.NarrowHorizontal: return System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal;
        case ZenbeMex.Drawing.PatternType.NarrowVertical: return System.Drawing.Drawing2D.HatchStyle.NarrowVertical;
        case ZenbeMex.Drawing.PatternType.OutlinedDiamond: return System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond;
        case ZenbeMex.Drawing.PatternType.Plaid: return System.Drawing.Drawing2D.HatchStyle.Plaid;
        case ZenbeMex.Drawing.PatternType.Percent10: return System.Drawing.Drawing2D.HatchStyle.Percent10;
        case ZenbeMex.Drawing.PatternType.Percent20: return System.Drawing.Drawing2D.HatchStyle.Percent20;
        case ZenbeMex.Drawing.PatternType.Percent25: return System.Drawing.Drawing2D.HatchStyle.Percent25;
        case ZenbeMex.Drawing.PatternType.Percent30: return System.Drawing.Drawing2D.HatchStyle.Percent30;
        case ZenbeMex.Drawing.PatternType.Percent40: return System.Drawing.Drawing2D.HatchStyle.Percent40;
        case ZenbeMex.Drawing.PatternType.Percent5: return System.Drawing.Drawing2D.HatchStyle.Percent05;
        case ZenbeMex.Drawing.PatternType.Percent50: return System.Drawing.Drawing2D.HatchStyle.Percent50;
        case ZenbeMex.Drawing.PatternType.Percent60: return System.Drawing.Drawing2D.HatchStyle.Percent60;
        case ZenbeMex.Drawing.PatternType.Percent70: return System.Drawing.Drawing2D.HatchStyle.Percent70;
        case ZenbeMex.Drawing.PatternType.Percent75: return System.Drawing.Drawing2D.HatchStyle.Percent75;
        case ZenbeMex.Drawing.PatternType.Percent80: return System.Drawing.Drawing2D.HatchStyle.Percent80;
        case ZenbeMex.Drawing.PatternType.Percent90: return System.Drawing.Drawing2D.HatchStyle.Percent90;
        case ZenbeMex.Drawing.PatternType.Shingle: return System.Drawing.Drawing2D.HatchStyle.Shingle;
        case ZenbeMex.Drawing.PatternType.SmallCheckerBoard: return System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard;
        case ZenbeMex.Drawing.PatternType.SmallConfetti: return System.Drawing.Drawing2D.HatchStyle.SmallConfetti;
        case ZenbeMex.Drawing.PatternType.SmallGrid: return System.Drawing.Drawing2D.HatchStyle.SmallGrid;
        case ZenbeMex.Drawing.PatternType.SolidDiamond: return System.Drawing.Drawing2D.HatchStyle.SolidDiamond;
        case ZenbeMex.Drawing.PatternType.Sphere: return System.Drawing.Drawing2D.HatchStyle.Sphere;
        case ZenbeMex.Drawing.PatternType.Trellis: return System.Drawing.Drawing2D.HatchStyle.Trellis;
        case ZenbeMex.Drawing.PatternType.UpwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal;
        case ZenbeMex.Drawing.PatternType.Vertical: return System.Drawing.Drawing2D.HatchStyle.Vertical;
        case ZenbeMex.Drawing.PatternType.Wave: return System.Drawing.Drawing2D.HatchStyle.Wave;
        case ZenbeMex.Drawing.PatternType.Weave: return System.Drawing.Drawing2D.HatchStyle.Weave;
        case ZenbeMex.Drawing.PatternType.WideDownwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal;
        case ZenbeMex.Drawing.PatternType.WideUpwardDiagonal: return System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal;
        case ZenbeMex.Drawing.PatternType.ZigZag: return System.Drawing.Drawing2D.HatchStyle.ZigZag;
        }
        // None and any unlisted pattern draw as Horizontal instead of failing, so after this call
        // a missing pattern cannot be told apart from a real Horizontal one.
        return System.Drawing.Drawing2D.HatchStyle.Horizontal;
    }
    /// <summary>
    /// Maps each of the nine alignment codes to the alignment of the same name; anything else,
    /// AlignmentCode.None included, gives TextureAlignment.None. AlignmentToCode is the exact
    /// reverse for these nine, so a round trip keeps the value.
    /// </summary>
    internal static global::ZenbeMex.Drawing.TextureAlignment AlignmentFromCode(AlignmentCode d)
    {
        switch ((d)) {
        case AlignmentCode.TopLeft: return ZenbeMex.Drawing.TextureAlignment.TopLeft;
        case AlignmentCode.Top: return ZenbeMex.Drawing.TextureAlignment.Top;
        case AlignmentCode.TopRight: return ZenbeMex.Drawing.TextureAlignment.TopRight;
        case AlignmentCode.Left: return ZenbeMex.Drawing.TextureAlignment.Left;
        case AlignmentCode.Center: return ZenbeMex.Drawing.TextureAlignment.Center;
        case AlignmentCode.Right: return ZenbeMex.Drawing.TextureAlignment.Right;
        case AlignmentCode.BottomLeft: return ZenbeMex.Drawing.TextureAlignment.BottomLeft;
        case AlignmentCode.Bottom: return ZenbeMex.Drawing.TextureAlignment.Bottom;
        case AlignmentCode.BottomRight: return ZenbeMex.Drawing.TextureAlignment.BottomRight;
        }
        return ZenbeMex.Drawing.TextureAlignment.None;
    }
    /// <summary>
    /// Reverse of AlignmentFromCode; any value without a case, None included, comes back as
    /// AlignmentCode.None.
    /// </summary>
    internal static AlignmentCode AlignmentToCode(global::ZenbeMex.Drawing.TextureAlignment d)
    {
        switch ((d)) {
        case ZenbeMex.Drawing.TextureAlignment.Bottom: return AlignmentCode.Bottom;
        case ZenbeMex.Drawing.TextureAlignment.BottomLeft: return AlignmentCode.BottomLeft;
        case ZenbeMex.Drawing.TextureAlignment.BottomRight: return AlignmentCode.BottomRight;
        case ZenbeMex.Drawing.TextureAlignment.Center: return AlignmentCode.Center;
        case ZenbeMex.Drawing.TextureAlignment.Left: return AlignmentCode.Left;
        case ZenbeMex.Drawing.TextureAlignment.Right: return AlignmentCode.Right;
        case ZenbeMex.Drawing.TextureAlignment.Top: return AlignmentCode.Top;
        case ZenbeMex.Drawing.TextureAlignment.TopLeft: return AlignmentCode.TopLeft;
        case ZenbeMex.Drawing.TextureAlignment.TopRight: return AlignmentCode.TopRight;
        }
        return AlignmentCode.None;
    }
    /// <summary>
    /// Resolves a theme color slot to a concrete color. ThemeColor.None short-circuits to
    /// ColorValue.azgn without touching any theme. Any other slot is wrapped in a
    /// ThemeColorReference and evaluated through ColorSource.cajk against e, or against the shared
    /// default theme when e is null, with a null path holder.
    /// </summary>
    internal static ColorValue ResolveThemeColor(global::ZenbeMex.Themes.ThemeColor d, global::ZenbeMex.Themes.Theme e) => d == global::ZenbeMex.Themes.ThemeColor.None ? ColorValue.azgn : ((ColorSource)new ThemeColorReference(d)).cajk((ColorContext)(e ?? GetDefaultTheme()), (IPathHolder)null);
    /// <summary>
    /// Finds the theme slot whose resolved color equals d by trying sixteen slots in a fixed order
    /// and returning the first match. When two slots resolve to the same color the earlier one in
    /// the array wins, so an accent is returned ahead of Light1 or Dark1, and Dark1 ahead of Text1.
    /// Each candidate goes through ResolveThemeColor, so a null theme means the default theme; no
    /// match returns None.
    /// </summary>
    internal static global::ZenbeMex.Themes.ThemeColor FindThemeColor(ColorValue d, global::ZenbeMex.Themes.Theme e)
    {
        global::ZenbeMex.Themes.ThemeColor[] f = new global::ZenbeMex.Themes.ThemeColor[] { global::ZenbeMex.Themes.ThemeColor.Accent1, global::ZenbeMex.Themes.ThemeColor.Accent2, global::ZenbeMex.Themes.ThemeColor.Accent3, global::ZenbeMex.Themes.ThemeColor.Accent4, global::ZenbeMex.Themes.ThemeColor.Accent5, global::ZenbeMex.Themes.ThemeColor.Accent6, global::ZenbeMex.Themes.ThemeColor.Light1, global::ZenbeMex.Themes.ThemeColor.Light2, global::ZenbeMex.Themes.ThemeColor.Dark1, global::ZenbeMex.Themes.ThemeColor.Dark2, global::ZenbeMex.Themes.ThemeColor.Text1, global::ZenbeMex.Themes.ThemeColor.Text2, global::ZenbeMex.Themes.ThemeColor.Background1, global::ZenbeMex.Themes.ThemeColor.Background2, global::ZenbeMex.Themes.ThemeColor.FollowedHyperlink, global::ZenbeMex.Themes.ThemeColor.Hyperlink };
        // A default ColorValue counts as no color and returns None before any theme is resolved.
        if (d == default(ColorValue)) return ZenbeMex.Themes.ThemeColor.None;
        foreach (global::ZenbeMex.Themes.ThemeColor g in f) {
            // The match uses ColorValue's Equals on the resolved value, so it follows that type's
            // definition of equality.
            if (ResolveThemeColor(g, e).Equals(d)) return g;
        }
        return ZenbeMex.Themes.ThemeColor.None;
    }
    /// <summary>
    /// Turns the fraction d into an alpha byte as 255 * (1 - |d|), rounded half away from zero. For
    /// example d = 0 gives 255, d = 0.5 gives 127.5 and so 128, d = -0.25 gives 191.25 and so 191,
    /// and d = 1 gives 0. The sign of d has no effect, and nothing here clamps, so an input with
    /// |d| above 1 gives a negative result.
    /// </summary>
    internal static int ToAlphaByte(double d) => RoundToInt(255 * (1 - global::System.Math.Abs(d)));
    /// <summary>
    /// Moves each of the three components read by azgz, azha and azhb toward 255 by the factor f =
    /// 1 - e/255, rounding half away from zero. e = 255 gives f = 0 and leaves the color as it is,
    /// and e = 0 gives f = 1 and 255 in every component. Example: component 100 with e = 128 gives
    /// f ≈ 0.498, so 100 + 155 * 0.498 ≈ 177.2, stored as 177.
    /// </summary>
    internal static ColorValue LightenColor(ColorValue d, int e)
    {
        // Dividing by 255.0 keeps the division in floating point; integer division e / 255 would
        // give 0 for every e below 255.
        double f = 1 - e / 255.0;
        return ColorValue.azgv(RoundToInt(d.azgz() + (255 - d.azgz()) * f), RoundToInt(d.azha() + (255 - d.azha()) * f), RoundToInt(d.azhb() + (255 - d.azhb()) * f));
    }
    /// <summary>
    /// Scales each component by 1 - f, which equals e/255, and the int cast truncates toward zero
    /// instead of rounding as LightenColor does. e = 255 keeps the color, and e = 0 gives 0 in
    /// every component. Example: component 200 with e = 128 gives 200 * 0.502 ≈ 100.4, stored as
    /// 100.
    /// </summary>
    internal static ColorValue DarkenColor(ColorValue d, int e)
    {
        double f = 1 - e / 255.0;
        return ColorValue.azgv((int)(d.azgz() * (1 - f)), (int)(d.azha() * (1 - f)), (int)(d.azhb() * (1 - f)));
    }
    /// <summary>
    /// Rounds half away from zero, so 2.5 becomes 3 and 127.5 becomes 128; the default to-even mode
    /// of Math.Round would turn 2.5 into 2.
    /// </summary>
    private static int RoundToInt(double d) => (int)global::System.Math.Round(d, global::System.MidpointRounding.AwayFromZero);
    /// <summary>
    /// Reads the whole embedded resource named d into a new array and disposes the stream through
    /// the using block. Any exception, whether from opening or reading, is caught and an empty
    /// array returned, which both loaders treat as a cache miss to retry later.
    /// </summary>
    private static byte[] LoadResourceBytes(string d)
    {
        try {
            using (global::System.IO.Stream e = EmbeddedResourceLoader.OpenEmbeddedStream(d)) return StreamHelper2.ReadAllBytes(e);
        } catch {
            return new byte[0];
        }
    }
    /// <summary>
    /// Creates the shared dictionary on first use with a check, a lock and a second check, so two
    /// first callers racing here end up with the same instance. Once it exists the method returns
    /// it without taking the lock.
    /// </summary>
    private static StringKeyedDictionary<byte[]> GetCache()
    {
        if (imageCache == null) {
            lock (cacheLock) if (imageCache == null) imageCache = new StringKeyedDictionary<byte[]>();
        }
        return imageCache;
    }
    /// <summary>
    /// Returns the default theme, building it on first need from the renderer that
    /// LoaderFactory.CreateRenderer returns and its bcke call, and keeping it in defaultTheme for
    /// every later null-theme call. The assignment runs under themeLock.
    /// </summary>
    private static global::ZenbeMex.Themes.Theme GetDefaultTheme()
    {
        if (defaultTheme == null) {
            lock (themeLock) defaultTheme = LoaderFactory.CreateRenderer().bcke();
        }
        return defaultTheme;
    }
}
