/// <summary>
/// Defines a closed set of named keys. Each is a ChartRelationshipType built once from looked-up
/// strings and passed to the ResourceKey2 base, and the private constructor makes these static
/// fields the only instances. Most names append a looked-up suffix to the shared ImageTypePrefix.
/// One uses a prefix taken from OrderedMap2, and ten use a lookup alone. The trailing alias fields
/// reuse existing instances instead of creating new ones, so an alias and its target are the same
/// object.
/// </summary>
internal sealed class ChartRelationshipType : ResourceKey2
{
    /// <summary>
    /// Constructor.
    /// </summary>
    private ChartRelationshipType(string name) : base(name)
    {
    }

    /// <summary>
    /// Static initializers run in textual order, so this prefix must stay above every field that
    /// concatenates it. If it were moved below them, those fields would read null, and string
    /// concatenation with null would leave each name as its suffix alone. It is resolved once,
    /// during type initialization, so a failure in DateTypes.Default.Resolve or GetValue would make
    /// the type unusable.
    /// </summary>
    private static readonly string ImageTypePrefix =
        DateTypes.Default.Resolve(StringTable2.Lookup(-2076955947))
            .GetValue();

    /// <summary>
    /// This name takes its prefix from OrderedMap2.ConstantKey21 rather than ImageTypePrefix, so it
    /// does not change with the prefix the other fields share.
    /// </summary>
    public static readonly ChartRelationshipType PartTypeMain =
        new ChartRelationshipType(OrderedMap2.ConstantKey21.GetText() + StringTable2.Lookup(-2077953793));

    /// <summary>
    /// Each name from here through PartTypeImagePixmap is ImageTypePrefix followed by that field's
    /// own looked-up suffix. Two fields given equal suffixes would hold equal names but still be
    /// separate objects.
    /// </summary>
    public static readonly ChartRelationshipType PartTypeChart = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077922469));
    public static readonly ChartRelationshipType PartTypeChartStyle = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077922478));
    public static readonly ChartRelationshipType PartTypeChartColorStyle = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077922441));
    public static readonly ChartRelationshipType PartTypeChartUserShapes = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077922450));
    public static readonly ChartRelationshipType PartTypeChartEmbedding = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077922459));
    public static readonly ChartRelationshipType PartTypeChartData = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943347));
    public static readonly ChartRelationshipType PartTypeChartExternalData = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943356));
    public static readonly ChartRelationshipType PartTypeChartThemeOverride = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943309));
    public static readonly ChartRelationshipType PartTypeChartImage = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943318));
    public static readonly ChartRelationshipType PartTypeChartDrawing = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943327));
    public static readonly ChartRelationshipType PartTypeWorkbook = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943777));
    public static readonly ChartRelationshipType PartTypeWorksheet = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2076306644));
    public static readonly ChartRelationshipType PartTypeTheme = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943787));
    public static readonly ChartRelationshipType PartTypeImage = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943805));
    public static readonly ChartRelationshipType PartTypeOleObject = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077943751));
    public static readonly ChartRelationshipType PartTypeHeader = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077960154));
    public static readonly ChartRelationshipType PartTypeFooter = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077960100));
    public static readonly ChartRelationshipType PartTypeCustomXml = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077953802));
    public static readonly ChartRelationshipType PartTypeCore = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077953812));
    public static readonly ChartRelationshipType PartTypeApp = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077960040));
    public static readonly ChartRelationshipType PartTypeThumbnail = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077960042));
    public static readonly ChartRelationshipType PartTypeImagePixmap = new ChartRelationshipType(ImageTypePrefix + StringTable2.Lookup(-2077960018));
    /// <summary>
    /// These names come from a lookup alone, with no prefix joined in front.
    /// </summary>
    public static readonly ChartRelationshipType PartTypeContentTypes = new ChartRelationshipType(StringTable2.Lookup(-2077953254));
    public static readonly ChartRelationshipType PartTypeRelationships = new ChartRelationshipType(StringTable2.Lookup(-2077953275));
    public static readonly ChartRelationshipType PartTypeFontTable = new ChartRelationshipType(StringTable2.Lookup(-2077953234));
    public static readonly ChartRelationshipType PartTypeNumbering = new ChartRelationshipType(StringTable2.Lookup(-2077953207));
    public static readonly ChartRelationshipType PartTypeStyles = new ChartRelationshipType(StringTable2.Lookup(-2077953165));
    public static readonly ChartRelationshipType PartTypeWebSettings = new ChartRelationshipType(StringTable2.Lookup(-2077953179));
    public static readonly ChartRelationshipType PartTypeFootnotes = new ChartRelationshipType(StringTable2.Lookup(-2077953137));
    public static readonly ChartRelationshipType PartTypeEndnotes = new ChartRelationshipType(StringTable2.Lookup(-2077953103));
    public static readonly ChartRelationshipType PartTypeComments = new ChartRelationshipType(StringTable2.Lookup(-2077953061));
    public static readonly ChartRelationshipType PartTypeGlossary = new ChartRelationshipType(StringTable2.Lookup(-2077953075));

    /// <summary>
    /// Each alias copies the reference of a field declared above, so it is the same instance as its
    /// target. Moving an alias above its target would make it null, because static initializers run
    /// top to bottom.
    /// </summary>
    public static readonly ChartRelationshipType PartTypeChartAlias = PartTypeChart;
    public static readonly ChartRelationshipType PartTypeChartStyleAlias = PartTypeChartStyle;
    public static readonly ChartRelationshipType PartTypeChartColorStyleAlias = PartTypeChartColorStyle;
    public static readonly ChartRelationshipType PartTypeChartUserShapesAlias = PartTypeChartUserShapes;
    public static readonly ChartRelationshipType PartTypeChartEmbeddingAlias = PartTypeChartEmbedding;
    public static readonly ChartRelationshipType PartTypeChartDataAlias = PartTypeChartData;
    public static readonly ChartRelationshipType PartTypeChartExternalDataAlias = PartTypeChartExternalData;
    public static readonly ChartRelationshipType PartTypeChartThemeOverrideAlias = PartTypeChartThemeOverride;
    public static readonly ChartRelationshipType PartTypeChartImageAlias = PartTypeChartImage;
    public static readonly ChartRelationshipType PartTypeContentTypesAlias = PartTypeContentTypes;
    public static readonly ChartRelationshipType PartTypeRelationshipsAlias = PartTypeRelationships;
}
