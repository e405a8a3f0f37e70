/*
 * Turns a chart reference in a drawing into a Shape whose chart data is a ChartBuilder, filled
 * from the referenced chart part and its optional colour-style and style parts. ReadChartShape
 * opens the part and pushes the shape, and ReadChartSpace then hands each child element to a
 * dedicated reader. Those readers go down through the chart, plot area, chart groups and series,
 * plus external data and data sources. Every reader moves the one shared cursor returned by
 * node.GetReader(), so each must be called while that cursor sits on the element it expects. Parts
 * and pushed nodes are closed in reverse order of opening.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartPartReader : DrawingMlHelper
{
    /// <summary>
    /// Only instance methods use this node, through CurrentReader; the static readers receive the
    /// node as a parameter instead.
    /// </summary>
    private readonly FieldNode3 node;

    private ChartPartReader(FieldNode3 node) { this.node = node; }

    /// <summary>
    /// Returns null without opening a part or pushing a node when the element or its relationship
    /// id does not match, so callers need no cleanup on that path. On success the shape is popped
    /// and the chart part closed before returning.
    /// </summary>
    internal static Shape ReadChartShape(FieldNode3 node)
    {
        WordsFieldReader reader = node.GetReader();
        // Leaves the reader untouched when the current element is not the expected one, so the
        // caller can try other readers on it.
        if (reader.CurrentName() != StringTable.Get(1247250033)) { return null; }
        string relationshipId = null;
        // Scans every attribute, so if the id attribute appears twice the last value wins.
        while (reader.MoveToNextAttribute()) { if (reader.CurrentName() == StringTable.Get(1247139446)) { relationshipId = reader.AttributeValue(); } }
        // A missing or empty id stops here, before any part is opened, so no ClosePart or PopNode
        // is owed.
        if (!TextUtilities.HasContent(relationshipId)) { return null; }
        SubDocumentReader partReader = node.OpenPart(relationshipId);
        Shape shape = new Shape(node.GetDocument(), ShapeMarkupLanguage.Dml);
        // The shape is pushed before any chart content is read, so nested readers see it as the
        // current node; PopNode(NodeType.Shape) near the end must stay paired with this push.
        node.PushNode(shape);
        // The builder flag is true only when the opened part's namespace equals the non-strict
        // ChartEx URI, so it is decided before any element is read.
        ChartBuilder builder = new ChartBuilder(partReader.NamespaceUri() == OoxmlUris.Get(OoxmlPartKind.DrawingMLChartEx, false));
        shape.SetChartData(builder);
        ReadChartElements(node, builder);
        builder.SetPartInfo(ChartPartInfoReader.Read(node));
        // The strict flag picks which URI variant the two related parts are looked up by.
        bool strict = node.GetLoadContext().IsStrict();
        // Each related part is read and closed at once only when it opened; a missing colour-style
        // or style part is skipped and leaves the builder's value unset.
        if (node.OpenRelatedPart(partReader.PartName(), OoxmlUris.Get(OoxmlPartKind.DrawingMLChartColorStyle, strict)) != null) { builder.SetColorStyle(ChartColorStyleReader.Read(node)); node.ClosePart(); }
        if (node.OpenRelatedPart(partReader.PartName(), OoxmlUris.Get(OoxmlPartKind.DrawingMLChartStyle, strict)) != null) { builder.SetChartStyle(ChartStyleReader.Read(node)); node.ClosePart(); }
        // Pop before close, the reverse of the push after opening, so the node stack and the part
        // stack unwind in step.
        node.PopNode(NodeType.Shape);
        node.ClosePart();
        return shape;
    }

    /// <summary>
    /// Public entry for the chart-space walk, letting callers that already hold a builder fill it
    /// without the part handling in ReadChartShape.
    /// </summary>
    internal static void ReadChartElements(FieldNode3 node, ChartBuilder builder) { ReadChartSpace(node, builder); }

    /// <summary>
    /// Dispatches each child of the chart-space element to a setter or sub-reader; any child with
    /// no branch raises an unexpected-element warning and reading continues.
    /// </summary>
    private static void ReadChartSpace(FieldNode3 node, ChartBuilder builder)
    {
        WordsFieldReader reader = node.GetReader();
        // One instance per chart space gives ReadChart and ReadAlternateContent access to the node
        // through CurrentReader.
        ChartPartReader chartReader = new ChartPartReader(node);
        // Each branch must consume its element fully, because the next ReadChild call continues
        // from wherever the cursor was left.
        while (reader.ReadChild(StringTable.Get(1247602281)))
        {
            string name = reader.CurrentName();

            // External data handled here uses the same reader as inside the chart-data element
            // below, so both places set the same builder fields.
            if (name == StringTable.Get(1247602423)) { ReadExternalData(builder, node); }
            else if (name == StringTable.Get(1247250033)) { builder.SetChart(chartReader.ReadChart()); }
            else if (name == StringTable.Get(1247602438)) { builder.SetDate1904(reader.ReadBoolOrDefault(false)); }
            else if (name == StringTable.Get(1247602404)) { builder.SetLanguage(reader.ReadString(string.Empty)); }
            else if (name == StringTable.Get(1247604328)) { builder.SetPivotSource(ChartXmlReader.ReadStringCache(node)); }
            else if (name == StringTable.Get(1247604365)) { builder.SetProtection(ChartXmlReader.ReadPlotFlags(reader)); }
            else if (name == StringTable.Get(1247602368)) { builder.SetRoundedCorners(reader.ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247603440)) { ChartXmlReader.ReadChartProperties(node, builder.GetShapeProperties()); }
            else if (name == StringTable.Get(1247103895)) { builder.SetStyle(reader.ReadInt32(0)); }
            else if (name == StringTable.Get(1247603437)) { ChartXmlReader.ReadChartProperties(node, builder.GetTextProperties()); }
            else if (name == StringTable.Get(1247602385)) { string userShapesId = reader.GetAttribute(StringTable.Get(1247139446), string.Empty); UserShapesReader.Read(node, userShapesId); }
            else if (name == StringTable.Get(1247601021)) { chartReader.ReadAlternateContent(builder); }
            else if (name == StringTable.Get(1247602347)) { builder.SetColorMapOverride(ReadColorMapOverride(node)); }
            else if (name == StringTable.Get(1247603485)) { builder.SetExtensions(ExtensionReader.Read(node)); }
            else if (name == StringTable.Get(1247602315)) { DrawingMlHelper.FinishDataLossWarning(reader); }
            else if (name == StringTable.Get(1247602331)) { ReadChartData(builder, node); }
            else if (name == StringTable.Get(1247602303)) { ReadLabelLists(builder.GetLabelLists(), node); }
            else { DrawingMlHelper.FinishUnexpectedWarning(reader); }
        }
    }

    /// <summary>
    /// Reads the chart-data wrapper: external data, each data source and extensions; the extensions
    /// go on the builder's chart data, not on the builder itself.
    /// </summary>
    private static void ReadChartData(ChartBuilder builder, FieldNode3 node)
    {
        WordsFieldReader reader = node.GetReader();
        // Returns the cursor from attributes to the element so ReadChild walks its children rather
        // than its attributes.
        reader.MoveToElement();
        while (reader.ReadChild(StringTable.Get(1247602331)))
        {
            string name = reader.CurrentName();

            if (name == StringTable.Get(1247602423)) { ReadExternalData(builder, node); }
            else if (name == StringTable.Get(1247083293)) { ReadDataSource(builder, node); }
            else if (name == StringTable.Get(1247603485)) { builder.GetChartData().SetExtensions(ExtensionReader.Read(node)); }
            else { DrawingMlHelper.FinishUnexpectedWarning(reader); }
        }
    }

    /// <summary>
    /// Appends one multi-level label entry per matching child, in document order; other children
    /// only warn.
    /// </summary>
    private static void ReadLabelLists(System.Collections.Generic.IList<ChartDataPoint2> labelLists, FieldNode3 node)
    {
        WordsFieldReader reader = node.GetReader();
        reader.MoveToElement();
        while (reader.ReadChild(StringTable.Get(1247602303)))
        {
            if (reader.CurrentName() == StringTable.Get(1247600783)) { labelLists.Add(ChartXmlReader.ReadMultiLevelLabels(node)); }else { DrawingMlHelper.FinishUnexpectedWarning(reader); }
        }
    }

    /// <summary>
    /// Reads up to twelve attributes into the bundle's twelve text slots, one name per slot;
    /// attributes with other names are ignored without a warning, and a slot whose attribute is
    /// absent keeps the bundle's initial value.
    /// </summary>
    private static TextBundle ReadColorMapOverride(FieldNode3 node)
    {
        TextBundle bundle = new TextBundle();
        WordsFieldReader reader = node.GetReader();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.CurrentName();

            if (name == StringTable.Get(1247257540)) { bundle.TextSlot01 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257433)) { bundle.TextSlot02 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257522)) { bundle.TextSlot03 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257431)) { bundle.TextSlot04 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247259664)) { bundle.TextSlot05 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247259650)) { bundle.TextSlot06 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257596)) { bundle.TextSlot07 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257582)) { bundle.TextSlot08 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257560)) { bundle.TextSlot09 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257546)) { bundle.TextSlot10 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257485)) { bundle.TextSlot11 = reader.AttributeValue(); }
            else if (name == StringTable.Get(1247257500)) { bundle.TextSlot12 = reader.AttributeValue(); }
        }
        // After the attribute scan the cursor is on an attribute, so it is moved back before
        // reading children.
        reader.MoveToElement();
        // This element's children are not modelled; each one is consumed with a data-loss warning.
        while (reader.ReadChild(StringTable.Get(1247602347))) { DrawingMlHelper.FinishDataLossWarning(reader); }
        return bundle;
    }

    /// <summary>
    /// Resolves the relationship id as an internal part first and falls back to an external target
    /// only when that yields null. With no id the method returns before reading the children, so
    /// nothing is set on the builder.
    /// </summary>
    private static void ReadExternalData(ChartBuilder builder, FieldNode3 node)
    {
        WordsFieldReader reader = node.GetReader();
        string relationshipId = reader.GetAttribute(StringTable.Get(1247139446), string.Empty);
        if (!TextUtilities.HasContent(relationshipId)) { return; }
        builder.SetExternalData(node.ResolveInternalData(relationshipId));
        if (builder.GetExternalData() == null) { builder.SetExternalData(node.ResolveExternalData(relationshipId)); }
        // The auto-update attribute defaults to true; a child of the same name read below is
        // applied afterwards, so the child's value wins when both are present.
        builder.SetAutoUpdate(reader.GetAttribute(StringTable.Get(1247602264), true));
        reader.MoveToElement();
        while (reader.ReadChild(StringTable.Get(1247602423)))
        {
            if (reader.CurrentName() == StringTable.Get(1247602264)) { builder.SetAutoUpdate(reader.ReadBoolOrDefault(true)); }else { DrawingMlHelper.FinishUnexpectedWarning(reader); }
        }
    }

    /// <summary>
    /// Builds one data source from its id attribute and its category children and always adds it to
    /// the chart data, even when it has no categories.
    /// </summary>
    private static void ReadDataSource(ChartBuilder builder, FieldNode3 node)
    {
        WordsFieldReader reader = node.GetReader();
        CategoryDataSource dataSource = new CategoryDataSource();
        // An absent id attribute gives -1, which keeps it apart from ids read from the document.
        dataSource.SetId(reader.GetAttribute(StringTable.Get(1247139446), -1));
        reader.MoveToElement();
        while (reader.ReadChild(StringTable.Get(1247083293)))
        {
            string name = reader.CurrentName();

            // Two different element names both yield a category whose data comes from
            // ReadSeriesData, added in document order.
            if (name == StringTable.Get(1247601639) || name == StringTable.Get(1247601605))
            {
                DataPointCategory category = new DataPointCategory();
                category.SetData(ChartXmlReader.ReadSeriesData(node));
                dataSource.GetCategories().Add(category);
            }
            else if (name == StringTable.Get(1247603485)) { dataSource.SetExtensions(ExtensionReader.Read(node)); }
            else { DrawingMlHelper.FinishUnexpectedWarning(reader); }
        }
        builder.GetChartData().AddDataSource(dataSource);
    }

    /// <summary>
    /// Walks two branch elements; an integer child named like the chart-space style element sets
    /// the style in the first branch and the fallback style in the second, and every other
    /// grandchild is dropped with a data-loss warning.
    /// </summary>
    private void ReadAlternateContent(ChartBuilder builder)
    {
        while (CurrentReader().ReadChild(StringTable.Get(1247601021)))
        {
            string name = CurrentReader().CurrentName();

            if (name == StringTable.Get(1247600977))
            {
                while (CurrentReader().ReadChild(StringTable.Get(1247600977)))
                {
                    if (CurrentReader().CurrentName() == StringTable.Get(1247103895)) { builder.SetStyle(CurrentReader().ReadInt32(0)); }else { DrawingMlHelper.FinishDataLossWarning(CurrentReader()); }
                }
            }
            else if (name == StringTable.Get(1247600998))
            {
                while (CurrentReader().ReadChild(StringTable.Get(1247600998)))
                {
                    if (CurrentReader().CurrentName() == StringTable.Get(1247103895)) { builder.SetFallbackStyle(CurrentReader().ReadInt32(0)); }else { DrawingMlHelper.FinishDataLossWarning(CurrentReader()); }
                }
            }
            else { DrawingMlHelper.FinishUnexpectedWarning(CurrentReader()); }
        }
    }

    /// <summary>
    /// Collects the chart element's children into a new ChartSettings, passing that settings object
    /// to readers such as the legend, title and plot area that need it as a parent.
    /// </summary>
    private ChartSettings ReadChart()
    {
        ChartSettings settings = new ChartSettings();
        // The namespace is read while the cursor is still on the chart element, before ReadChild
        // moves it to children.
        bool isChartEx = CurrentReader().NamespaceUri() == OoxmlUris.Get(OoxmlPartKind.DrawingMLChartEx, false);
        while (CurrentReader().ReadChild(StringTable.Get(1247250033)))
        {
            string name = CurrentReader().CurrentName();

            if (name == StringTable.Get(1247602255)) { settings.SetAutoTitleDeleted(CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247602201)) { settings.SetBackWall(ChartXmlReader.ReadSeriesItemsWithIndex(node)); }
            else if (name == StringTable.Get(1247602164)) { settings.SetDisplayBlanksAs(ValueParser2.ParseDisplayBlanksAs(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247602137)) { settings.SetFloor(ChartXmlReader.ReadSeriesItemsWithIndex(node)); }
            else if (name == StringTable.Get(1247604593)) { settings.SetLegend(ChartXmlReader.ReadLegend(node, settings)); }
            else if (name == StringTable.Get(1247604555)) { settings.SetPivotFormats(ChartXmlReader.ReadLegendEntries(node)); }
            else if (name == StringTable.Get(1247602186)) { settings.SetPlotArea(ReadPlotArea(settings)); }
            else if (name == StringTable.Get(1247602133)) { settings.SetPlotVisibleOnly(CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247602224)) { settings.SetShowDataLabelsOverMax(CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247602171)) { settings.SetSideWall(ChartXmlReader.ReadSeriesItemsWithIndex(node)); }
            else if (name == StringTable.Get(1247037779)) { settings.SetTitle(ChartXmlReader.ReadNumberCache(settings, node)); }
            else if (name == StringTable.Get(1247604441)) { settings.SetView3D(ChartXmlReader.ReadLayout(node)); }
            else if (name == StringTable.Get(1247603485)) { settings.SetExtensions(ExtensionReader.Read(node)); }
            else { DrawingMlHelper.FinishUnexpectedWarning(CurrentReader()); }
        }
        // For ChartEx content with no title element the auto title is always marked deleted,
        // overriding any earlier value; for example an auto-title child saying false is replaced
        // by true when no title follows.
        if (isChartEx && (settings.GetTitle() == null)) { settings.SetAutoTitleDeleted(true); }
        return settings;
    }

    /// <summary>
    /// Builds the plot area from chart groups, axes, layout, data table, shape properties and a
    /// region element. It then gives every axis still lacking a group the primary group and calls
    /// Complete once all children are in.
    /// </summary>
    private PlotArea ReadPlotArea(ChartSettings settings)
    {
        PlotArea plotArea = new PlotArea(settings);
        // ChartEx plot areas get an extended group added before any child is read, so it is
        // already present when later children such as the region ask for the primary group.
        if (CurrentReader().NamespaceUri() == OoxmlUris.Get(OoxmlPartKind.DrawingMLChartEx, false))
        {
            ExtendedChartGroup extendedGroup = new ExtendedChartGroup();
            extendedGroup.SetDocument(node.GetDocument());
            plotArea.AddGroup(extendedGroup);
        }

        while (CurrentReader().ReadChild(StringTable.Get(1247602186)))
        {
            string name = CurrentReader().CurrentName();

            // The sixteen group element names listed here are the same sixteen that GetChartType
            // maps, so ReadChartGroup never reaches its exception from this call.
            if (name == StringTable.Get(1247602107)
                || name == StringTable.Get(1247602091)
                || name == StringTable.Get(1247602075)
                || name == StringTable.Get(1247602057)
                || name == StringTable.Get(1247602047)
                || name == StringTable.Get(1247602029)
                || name == StringTable.Get(1247602012)
                || name == StringTable.Get(1247601987)
                || name == StringTable.Get(1247601970)
                || name == StringTable.Get(1247601953)
                || name == StringTable.Get(1247601936)
                || name == StringTable.Get(1247601925)
                || name == StringTable.Get(1247601898)
                || name == StringTable.Get(1247601883)
                || name == StringTable.Get(1247601848)
                || name == StringTable.Get(1247601876))
            {
                plotArea.AddGroup(ReadChartGroup(node.GetDocument()));
            }
            else if (name == StringTable.Get(1247601827))
            {
                ReadPlotAreaRegion(plotArea);
            }
            else if (name == StringTable.Get(1247602901)
                || name == StringTable.Get(1247602925)
                || name == StringTable.Get(1247602905)
                || name == StringTable.Get(1247603464))
            {
                // Four axis element names are read with false and a fifth with true below; each is
                // bound to whatever GetPrimaryGroup returns at the moment the axis is read.
                plotArea.AddAxis(AxisReader.Read(node, plotArea.GetPrimaryGroup(), false));
            }
            else if (name == StringTable.Get(1246944179))
            {
                plotArea.SetLayout(ChartXmlReader.ReadManualLayout(node));
            }
            else if (name == StringTable.Get(1247604112))
            {
                plotArea.SetDataTable(ChartXmlReader.ReadDataTable(node, plotArea));
            }
            else if (name == StringTable.Get(1247603440))
            {
                ChartXmlReader.ReadChartProperties(node, plotArea.GetShapeProperties());
            }
            else if (name == StringTable.Get(1247602881))
            {
                plotArea.AddAxis(AxisReader.Read(node, plotArea.GetPrimaryGroup(), true));
            }
            else if (name == StringTable.Get(1247603485)) { plotArea.SetExtensions(ExtensionReader.Read(node)); }
            else { DrawingMlHelper.FinishUnexpectedWarning(CurrentReader()); }
        }
        // Axes whose reader left the group null receive the primary group as it stands after all
        // children are read.
        foreach (ChartAxis axis in plotArea.GetAxes())
        {
            if (axis.GetChartGroup() == null) { axis.SetChartGroup(plotArea.GetPrimaryGroup()); }
        }
        plotArea.Complete();
        return plotArea;
    }

    /// <summary>
    /// Reads the region's series into the primary group, noting in seriesLinks any series that
    /// refers to another by index, and resolves those references only after the loop.
    /// </summary>
    private void ReadPlotAreaRegion(PlotArea plotArea)
    {
        ChartGroup group = plotArea.GetPrimaryGroup();
        SeriesCollection<ZenbeMex.Drawing.Charts.ChartSeries> seriesLinks = new SeriesCollection<ZenbeMex.Drawing.Charts.ChartSeries>();
        while (CurrentReader().ReadChild(StringTable.Get(1247601827)))
        {
            string name = CurrentReader().CurrentName();

            if (name == StringTable.Get(1247601814)) { plotArea.SetPlotSurface(ChartXmlReader.ReadSeriesItemsWithIndex(node)); }
            else if (name == StringTable.Get(1247601796)) { group.GetSeries().Add(SeriesReader.Read(node, group, seriesLinks)); }
            else if (name == StringTable.Get(1247603485)) { plotArea.SetRegionExtensions(ExtensionReader.Read(node)); }
            else { DrawingMlHelper.FinishUnexpectedWarning(CurrentReader()); }
        }
        // Linking waits until every series is in the list, because a series may refer to one that
        // comes later in the document.
        LinkSeries(group.GetSeries(), seriesLinks);
    }

    /// <summary>
    /// For each recorded series, looks up its stored index in seriesList and links it to the series
    /// at that position.
    /// </summary>
    private static void LinkSeries(SeriesList seriesList, SeriesCollection<ZenbeMex.Drawing.Charts.ChartSeries> seriesLinks)
    {
        foreach (ZenbeMex.Drawing.Charts.ChartSeries series in seriesLinks.GetKeys())
        {
            int index = seriesLinks[series];
            series.LinkToSeries(seriesList[index]);
        }
    }

    /// <summary>
    /// Creates a group of the type given by the current element name and fills its property bag
    /// from the children. Series without values are skipped, and unknown children warn.
    /// </summary>
    private ChartGroup ReadChartGroup(DocumentBase document)
    {
        // The group's element name is captured before the loop because CurrentName changes as
        // children are read, and ReadChild needs it to know where the group ends.
        string groupName = CurrentReader().CurrentName();
        ChartGroup group = ChartGroupFactory.Create(GetChartType(groupName));
        group.SetDocument(document);
        while (CurrentReader().ReadChild(groupName))
        {
            string name = CurrentReader().CurrentName();

            if (name == StringTable.Get(1247603451)) { group.AddAxisId(CurrentReader().ReadInt32(0)); }
            else if (name == StringTable.Get(1247601783)) { group.GetProperties().Set(ChartGroupProperty.DataLabels, ChartXmlReader.ReadDataLabels(node, group, null)); }
            else if (name == StringTable.Get(1247601763)) { group.GetProperties().Set(ChartGroupProperty.HasDropLines, true); ChartXmlReader.ReadChartPropertiesList(node, (TextFormat)group.GetProperties().Get(ChartGroupProperty.DropLinesFormat)); }
            else if (name == StringTable.Get(1247601699))
            {
                ZenbeMex.Drawing.Charts.ChartSeries series = SeriesReader.Read(node, group, null);
                // A series with a value count of zero is read in full, which consumes its element,
                // but is not added to the group.
                if (series.GetValueCount() > 0) { group.GetSeries().Add(series); }
            }
            else if (name == StringTable.Get(1247601689)) { group.GetProperties().Set(ChartGroupProperty.VaryColors, CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247599598)) { group.GetProperties().Set(ValueParser2.ParseGrouping(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247599583)) { group.GetProperties().Set(ChartGroupProperty.GapDepth, CurrentReader().ReadInt32(150)); }
            else if (name == StringTable.Get(1247599515)) { group.GetProperties().Set(ChartGroupProperty.BarDirection, ValueParser2.ParseBarDirection(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247604303)) { group.GetProperties().Set(ChartGroupProperty.GapWidth, CurrentReader().ReadInt32(150)); }
            else if (name == StringTable.Get(1247279686)) { group.GetProperties().Set(ChartGroupProperty.BarShape, ValueParser2.ParseBarShape(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247599510)) { group.GetProperties().Set(ChartGroupProperty.Overlap, CurrentReader().ReadInt32(0)); }
            else if (name == StringTable.Get(1247599560)) { group.GetProperties().Set(ChartGroupProperty.HasSeriesLines, true); ChartXmlReader.ReadChartPropertiesList(node, (TextFormat)group.GetProperties().Get(ChartGroupProperty.SeriesLinesFormat)); }
            else if (name == StringTable.Get(1247599488)) { group.GetProperties().Set(ChartGroupProperty.BubbleScale, CurrentReader().ReadInt32(100)); }
            else if (name == StringTable.Get(1247599478)) { group.GetProperties().Set(ChartGroupProperty.ShowNegativeBubbles, CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247599449)) { group.GetProperties().Set(ChartGroupProperty.SizeRepresents, ValueParser2.ParseSizeRepresents(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247599436)) { group.GetProperties().Set(ChartGroupProperty.FirstSliceAngle, CurrentReader().ReadInt32(0)); }
            else if (name == StringTable.Get(1247599545)) { group.GetProperties().Set(ChartGroupProperty.HoleSize, CurrentReader().ReadInt32(10)); }
            else if (name == StringTable.Get(1247601672)) { group.GetProperties().Set(ChartGroupProperty.HasHiLowLines, true); ChartXmlReader.ReadChartPropertiesList(node, (TextFormat)group.GetProperties().Get(ChartGroupProperty.HiLowLinesFormat)); }
            else if (name == StringTable.Get(1247606281)) { group.GetProperties().Set(ChartGroupProperty.ShowMarker, CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247606251)) { group.GetProperties().Set(ChartGroupProperty.Smooth, CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247604267)) { UpDownBarsFormat upDownBars = new UpDownBarsFormat(); ChartXmlReader.ReadRenderingFlags(node, upDownBars); group.GetProperties().Set(ChartGroupProperty.UpDownBars, upDownBars); }
            else if (name == StringTable.Get(1247604232)) { group.GetProperties().Set(ChartGroupProperty.CustomSplit, ChartXmlReader.ReadIndexList(CurrentReader())); }
            else if (name == StringTable.Get(1247601747)) { group.GetProperties().Set(ValueParser2.ParseOfPieType(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247599408)) { group.GetProperties().Set(ChartGroupProperty.SecondPieSize, CurrentReader().ReadInt32(75)); }
            else if (name == StringTable.Get(1247599530)) { group.GetProperties().Set(ChartGroupProperty.SplitPosition, CurrentReader().ReadDouble(0d)); }
            else if (name == StringTable.Get(1247601731)) { group.GetProperties().Set(ChartGroupProperty.SplitType, ValueParser2.ParseSplitType(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247599615)) { group.GetProperties().Set(ChartGroupProperty.RadarStyle, ValueParser2.ParseRadarStyle(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247599396)) { group.GetProperties().Set(ChartGroupProperty.ScatterStyle, ValueParser2.ParseScatterStyle(CurrentReader().ReadString(string.Empty))); }
            else if (name == StringTable.Get(1247604202)) { ChartXmlReader.ReadSeriesCollection(node, (BandFormatCollection)group.GetProperties().Get(ChartGroupProperty.BandFormats)); }
            else if (name == StringTable.Get(1247601715)) { group.GetProperties().Set(ChartGroupProperty.Wireframe, CurrentReader().ReadBoolOrDefault(true)); }
            else if (name == StringTable.Get(1247603485)) { group.GetProperties().Set(ChartGroupProperty.Extensions, ExtensionReader.Read(node)); }
            else { DrawingMlHelper.FinishUnexpectedWarning(CurrentReader()); }
        }
        // A bubble group takes its 3D setting from its first series only; an empty group or a
        // first series with Bubble3D false leaves it unchanged.
        if ((group is BubbleChartGroup bubbleGroup) && (group.GetSeries().GetCount() > 0) && group.GetSeries()[0].Bubble3D)
        {
            bubbleGroup.SetBubble3D(true);
        }

        return group;
    }

    /// <summary>
    /// Maps each of sixteen group element names to its ChartType and throws ArgumentException for
    /// any other name.
    /// </summary>
    private static ChartType GetChartType(string name)
    {
        if (name == StringTable.Get(1247602075)) { return ChartType.Area3D; }
        if (name == StringTable.Get(1247602107)) { return ChartType.Area; }
        if (name == StringTable.Get(1247601970)) { return ChartType.Bar3D; }
        if (name == StringTable.Get(1247601883)) { return ChartType.Bar; }
        if (name == StringTable.Get(1247602047)) { return ChartType.Bubble; }
        if (name == StringTable.Get(1247601876)) { return ChartType.Doughnut; }
        if (name == StringTable.Get(1247602057)) { return ChartType.Line3D; }
        if (name == StringTable.Get(1247602091)) { return ChartType.Line; }
        if (name == StringTable.Get(1247601953)) { return ChartType.OfPie; }
        if (name == StringTable.Get(1247601987)) { return ChartType.Pie3D; }
        if (name == StringTable.Get(1247601898)) { return ChartType.Pie; }
        if (name == StringTable.Get(1247602012)) { return ChartType.Radar; }
        if (name == StringTable.Get(1247602029)) { return ChartType.Stock; }
        if (name == StringTable.Get(1247601936)) { return ChartType.Scatter; }
        if (name == StringTable.Get(1247601848)) { return ChartType.Surface3D; }
        if (name == StringTable.Get(1247601925)) { return ChartType.Surface; }
        throw new System.ArgumentException(StringTable.Get(1247249965));
    }

    /// <summary>
    /// The reader is fetched from the node on every call instead of being cached in a field.
    /// </summary>
    private WordsFieldReader CurrentReader() { return node.GetReader(); }
}
