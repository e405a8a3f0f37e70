/// <summary>
/// Shared path identifiers, each built by appending a string-table fragment to the string form of
/// an earlier identifier, so together they form a tree rooted at BasePath. Static initializers run
/// in textual order, so a field may only build on fields declared above it. If a line moved below a
/// field it depends on, the null-conditional would yield null, string.Concat would treat it as
/// empty, and the prefix would silently vanish.
/// </summary>
internal abstract class PathKeys
{
    public static readonly AlgorithmIdentifier2 BasePath = new AlgorithmIdentifier2(StringTable.cgza(1246002465));
    public static readonly AlgorithmIdentifier2 DocumentPath = new AlgorithmIdentifier2(string.Concat(BasePath?.ToString(), StringTable.cgza(1245987173)));
    /// <summary>
    /// Fragment 1245987152 is appended at several levels. DocumentRelsPath, ContentRelsPath and
    /// ThemeRelsPath end with it once, and ContentRelsPart and ThemeRelsPart end with it twice.
    /// </summary>
    public static readonly AlgorithmIdentifier2 DocumentRelsPath = new AlgorithmIdentifier2(string.Concat(DocumentPath?.ToString(), StringTable.cgza(1245987152)));
    public static readonly AlgorithmIdentifier2 DocumentStylesPath = new AlgorithmIdentifier2(string.Concat(DocumentPath?.ToString(), StringTable.cgza(1245987151)));
    public static readonly AlgorithmIdentifier2 ContentPath = new AlgorithmIdentifier2(string.Concat(BasePath?.ToString(), StringTable.cgza(1245987142)));
    public static readonly AlgorithmIdentifier2 ContentRelsPath = new AlgorithmIdentifier2(string.Concat(ContentPath?.ToString(), StringTable.cgza(1245987152)));
    public static readonly AlgorithmIdentifier2 ContentRelsPart = new AlgorithmIdentifier2(string.Concat(ContentRelsPath?.ToString(), StringTable.cgza(1245987152)));
    public static readonly AlgorithmIdentifier2 ContentStylesPath = new AlgorithmIdentifier2(string.Concat(ContentPath?.ToString(), StringTable.cgza(1245987151)));
    /// <summary>
    /// Extends ContentStylesPath rather than ContentPath, so it sits one level below the styles
    /// path.
    /// </summary>
    public static readonly AlgorithmIdentifier2 ContentPartsPath = new AlgorithmIdentifier2(string.Concat(ContentStylesPath?.ToString(), StringTable.cgza(1245987152)));
    public static readonly AlgorithmIdentifier2 ThemePath = new AlgorithmIdentifier2(string.Concat(BasePath?.ToString(), StringTable.cgza(1245987121)));
    public static readonly AlgorithmIdentifier2 ThemeRelsPath = new AlgorithmIdentifier2(string.Concat(ThemePath?.ToString(), StringTable.cgza(1245987152)));
    public static readonly AlgorithmIdentifier2 ThemeRelsPart = new AlgorithmIdentifier2(string.Concat(ThemeRelsPath?.ToString(), StringTable.cgza(1245987152)));
    /// <summary>
    /// These three extend ThemeRelsPath. The ThemeRoot group below appends the same three fragments
    /// to ThemeRootPath instead.
    /// </summary>
    public static readonly AlgorithmIdentifier2 ThemeFontsPath = new AlgorithmIdentifier2(string.Concat(ThemeRelsPath?.ToString(), StringTable.cgza(1245987151)));
    public static readonly AlgorithmIdentifier2 ThemeColorsPath = new AlgorithmIdentifier2(string.Concat(ThemeRelsPath?.ToString(), StringTable.cgza(1245987116)));
    public static readonly AlgorithmIdentifier2 ThemeEffectsPath = new AlgorithmIdentifier2(string.Concat(ThemeRelsPath?.ToString(), StringTable.cgza(1245987099)));
    /// <summary>
    /// ThemePath plus fragment 1245987151, the same fragment that DocumentStylesPath and
    /// ContentStylesPath append to their own parents.
    /// </summary>
    public static readonly AlgorithmIdentifier2 ThemeRootPath = new AlgorithmIdentifier2(string.Concat(ThemePath?.ToString(), StringTable.cgza(1245987151)));
    public static readonly AlgorithmIdentifier2 ThemeRootRelsPath = new AlgorithmIdentifier2(string.Concat(ThemeRootPath?.ToString(), StringTable.cgza(1245987152)));
    public static readonly AlgorithmIdentifier2 ThemeRootFontsPath = new AlgorithmIdentifier2(string.Concat(ThemeRootPath?.ToString(), StringTable.cgza(1245987151)));
    public static readonly AlgorithmIdentifier2 ThemeRootColorsPath = new AlgorithmIdentifier2(string.Concat(ThemeRootPath?.ToString(), StringTable.cgza(1245987116)));
    public static readonly AlgorithmIdentifier2 ThemeRootEffectsPath = new AlgorithmIdentifier2(string.Concat(ThemeRootPath?.ToString(), StringTable.cgza(1245987099)));
    /// <summary>
    /// Fragment 1245987090 is appended only here.
    /// </summary>
    public static readonly AlgorithmIdentifier2 ThemeRootMetaPath = new AlgorithmIdentifier2(string.Concat(ThemeRootPath?.ToString(), StringTable.cgza(1245987090)));
}
