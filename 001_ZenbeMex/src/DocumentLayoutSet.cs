/// <summary>
/// Holds the parsers and styles created for an area of the given size.
/// </summary>
internal sealed class DocumentLayoutSet
{
    /// <summary>
    /// Builds every parser and style for a d-by-e area. Most receive 2 as their third argument, but
    /// ListFormat, OutlineStyle and ThreeDStyle receive 1. Every member except ContextCore also
    /// gets the config store y.
    /// </summary>
    public DocumentLayoutSet(int d, int e, IExtendedCounterSet x, ConfigStore y)
    {
        Width = d;
        Height = e;
        ContextCore = new ColorValue(d, e, 2);
        // Registers the 'Q' entry in y before any component that takes y is constructed, so those
        // constructors already find it in the store.
        y.Register('Q', ConfigStore.CreateEntry(DefaultOptions6.GetDefault()));
        Notation = new NotationGrid(d, e, 2, y);
        SpecParser = new SpecStringParser(d, e, 2, y);
        PageFormat = new PageFormat(d, e, 2, y);
        // GridLoader is given the Notation grid built above, so Notation must be created first.
        // ListFormat is then given GridLoader, which fixes the order of these three steps.
        GridLoader = new GridLayoutLoader(d, e, 2, Notation, y);
        ImageEncoder = new ImageEncoder(d, e, 2, y, StringTable2.Lookup(-2076498774));
        // The field is typed ListFormatBase but holds a PatternRuleBuilder.
        ListFormat = new PatternRuleBuilder(d, e, 1, GridLoader, y);
        string[] borderPaths = new string[]
        {
            StringTable2.Lookup(-2076498777),
            StringTable2.Lookup(-2076498736),
            StringTable2.Lookup(-2076498752)
        };
        BorderStyle = new CellRangeParser(d, e, 2, StringTable2.Lookup(-2076498691), borderPaths, y);
        string[] fillPaths = new string[]
        {
            StringTable2.Lookup(-2076498777),
            StringTable2.Lookup(-2076498707),
            StringTable2.Lookup(-2076499790),
            StringTable2.Lookup(-2076282776)
        };
        FillStyle = new CellRangeParser(d, e, 2, StringTable2.Lookup(-2076498150), fillPaths, y);
        // This one array instance is shared by seven parsers: Shadow, Glow, Reflection, SoftEdge,
        // Bevel, Outline and ThreeD.
        string[] widthPaths = new string[]
        {
            StringTable2.Lookup(-2077014266),
            StringTable2.Lookup(-2076767933)
        };
        ShadowStyle = new CellRangeParser(d, e, 2, StringTable2.Lookup(-2076498167), widthPaths, y);
        GlowStyle = new CellRangeParser(d, e, 2, StringTable2.Lookup(-2076498113), widthPaths, y);
        ReflectionStyle = new CellRangeParser(d, e, 2, StringTable2.Lookup(-2076498135), widthPaths, y);
        SoftEdgeStyle = new CellRangeParser(d, e, 2, StringTable2.Lookup(-2076498088), widthPaths, y);
        BevelStyle = new CellRangeParser(d, e, 2, StringTable2.Lookup(-2076498103), widthPaths, y);
        TextBox = new SampleTable(d, e, 2, y);
        // ChartBuilder takes the ImageEncoder built earlier, along with x, so ImageEncoder has to
        // exist before this line.
        ChartBuilder = new ChartBuilderEngine(d, e, 2, x, ImageEncoder, y);
        OutlineStyle = new CellRangeParser(d, e, 1, StringTable2.Lookup(-2076503277), widthPaths, y);
        ThreeDStyle = new CellRangeParser(d, e, 1, StringTable2.Lookup(-2076503288), widthPaths, y);
    }

    public ColorValue ContextCore;

    public NotationGrid Notation;

    public SpecStringParser SpecParser;

    public PageFormat PageFormat;

    public GridLayoutLoader GridLoader;

    public ListFormatBase ListFormat;

    public ImageEncoder ImageEncoder;

    public CellRangeParser BorderStyle;

    public CellRangeParser FillStyle;

    public CellRangeParser ShadowStyle;

    public CellRangeParser GlowStyle;

    public CellRangeParser ReflectionStyle;

    public CellRangeParser SoftEdgeStyle;

    public CellRangeParser BevelStyle;

    public ChartBuilderEngine ChartBuilder;

    public CellRangeParser OutlineStyle;

    public CellRangeParser ThreeDStyle;

    public SampleTable TextBox;

    /// <summary>
    /// The constructor does not assign Layer, so it stays null until it is set.
    /// </summary>
    public GridTemplateParser Layer;

    /// <summary>
    /// Width and Height keep the constructor's d and e. Changing them afterwards does not resize
    /// the components already built from those values.
    /// </summary>
    public int Width;

    public int Height;
}
