/*
 * Builds chart model objects from chart XML held by a shared ReaderContext, one static method per
 * element kind. Most methods follow the same shape: read the current element's attributes and call
 * MoveToElement to return the cursor to the element, then loop MoveToNextChild with the element's
 * own name so the loop ends at that element's close. Inside the loop, each child's local name is
 * compared with StringTable2 lookups and the child is routed to a nested reader, while unknown
 * children go to SkipElement and unknown attributes go to SkipAttribute. Several methods branch
 * when the element's namespace equals the DrawingMLChartEx namespace, where some values arrive as
 * attributes instead of child elements.
 */
using System;

internal sealed class ChartXmlReader : ReaderBase
{
    /// <summary>
    /// The private constructor means nothing creates an instance, so every member is reached
    /// statically through the class name.
    /// </summary>
    private ChartXmlReader() { }

    /// <summary>
    /// Fills the caller's text-properties object in place instead of returning one. The
    /// body-properties child gets a fresh ShapeProperties each time it appears, so only the last
    /// one in the document survives. The list-style and paragraph children are read into objects
    /// the holder already owns, so their contents come from whichever of these children the
    /// document contains.
    /// </summary>
    internal static void Read(ReaderContext context, ChartAxis3 textProperties)
    {
        while (context.GetReader().MoveToNextChild(StringTable2.Lookup(-2076322351)))
        {
            string name = context.GetReader().GetLocalName();
            if (name == StringTable2.Lookup(-2076322214))
            {
                // The new ShapeProperties is installed before parsing, because
                // ChartElementWriter.Read fills whatever GetBodyProperties returns.
                textProperties.SetBodyProperties(new ShapeProperties());
                ChartElementWriter.Read(context, textProperties.GetBodyProperties(), context.GetParseState());
            }
            else if (name == StringTable2.Lookup(-2076322219))
            {
                ChartElementWriter.Read(context, textProperties.GetListStyle());
            }
            else if (name == StringTable2.Lookup(-2076887490))
            {
                ChartElementWriter.Read(textProperties.GetParagraphs(), context);
            }
            else
            {
                SkipElement(context.GetReader());
            }
        }
    }

    /// <summary>
    /// Appends one node to shapeProperties for each recognised child, in document order, so the
    /// list keeps the XML sequence. The six names in the first case group all share
    /// FieldCodeParser.ParseNode. The two ReadItemList cases differ only in the last flag.
    /// Extension data goes to TabStops instead of Add. parseState is fetched once and reused for
    /// the scene and 3-D children.
    /// </summary>
    internal static void Read(ReaderContext context, AttributeValue shapeProperties)
    {
        // parseState is taken from the context before the loop, so both ChartSeriesBuilder calls
        // receive the same state object.
        var parseState = context.GetParseState();
        while (context.GetReader().MoveToNextChild(StringTable2.Lookup(-2076322396)))
        {
            var name = context.GetReader().GetLocalName();
            switch (name)
            {
                case var @case when @case == StringTable2.Lookup(-2076322234):
                case var case1 when case1 == StringTable2.Lookup(-2076322185):
                case var case2 when case2 == StringTable2.Lookup(-2076322208):
                case var case3 when case3 == StringTable2.Lookup(-2076322159):
                case var case4 when case4 == StringTable2.Lookup(-2076322136):
                case var case5 when case5 == StringTable2.Lookup(-2076322115):
                    shapeProperties.Add(FieldCodeParser.ParseNode(context));
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076322056):
                    shapeProperties.Add(ShapeLineParser.Parse(context));
                    break;
                case var case7 when case7 == StringTable2.Lookup(-2076322088):
                    shapeProperties.Add(ElementReader.ReadItemList(context, false, false));
                    break;
                case var case8 when case8 == StringTable2.Lookup(-2076322104):
                    shapeProperties.Add(ElementReader.ReadItemList(context, false, true));
                    break;
                case var case9 when case9 == StringTable2.Lookup(-2076322173):
                    shapeProperties.Add(ChartSeriesBuilder.ReadScene(context, parseState));
                    break;
                case var case10 when case10 == StringTable2.Lookup(-2076322057):
                    shapeProperties.Add(ChartSeriesBuilder.ReadShape3D(context, parseState));
                    break;
                case var case11 when case11 == StringTable2.Lookup(-2076322431): // ExtLst.
                    shapeProperties.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(context.GetReader());
                    break;
            }
        }
    }

    /// <summary>
    /// Reads a wrapper element whose name is not fixed, so the current tag is captured first and
    /// used as the loop bound. Only the shape-properties child matching the lookup is parsed, and
    /// it goes into the caller's object. The up-bar, down-bar and leader-line readers all reuse
    /// this method for their wrappers.
    /// </summary>
    internal static void ReadInner(ReaderContext context, AttributeValue shapeProperties)
    {
        var tagName = context.GetReader().GetLocalName(); // Текущий тег.
        while (context.GetReader().MoveToNextChild(tagName))
        {
            if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076322396))
            {
                Read(context, shapeProperties);
            }
            else
            {
                SkipElement(context.GetReader());
            }
        }
    }

    /// <summary>
    /// Builds a legend in three phases: defaults, then attributes, then children. The legend is
    /// marked visible at once, and in the ChartEx namespace its position defaults to right before
    /// any attribute is seen. The attribute pass runs only over attributes and ends with
    /// MoveToElement. Without that call, the child loop would start from an attribute position.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartLegend Read(ReaderContext context, ChartContext2 chartContext)
    {
        var reader = context.GetReader();
        var legend = new ZenbeMex.Drawing.Charts.ChartLegend(chartContext);
        legend.Set(true);

        // The ChartEx namespace check happens before the attributes are read, so an explicit
        // position attribute still overrides the right-side default set here.
        if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
        {
            legend.Set(ChartLegendPosition.Right);
        }

        // Walks the element's attributes one by one. The position attribute is parsed with right
        // as the fallback, and the overlay attribute is read as a boolean.
        while (reader.HasAttributes())
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076769932):
                    legend.Set(EnumNameTables.ParseNmlOrDefault(reader.GetValue(), ChartLegendPosition.Right));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325607):
                    legend.Set(EnumNameTables.ParseGsd(reader.GetValue()));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325611):
                    legend.Overlay = reader.ValueBool();
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        reader.MoveToElement();

        // The child loop handles the classic chart layout, in which position and overlay arrive as
        // child elements. A document carrying both forms ends with whichever the reader met last,
        // and because attributes are read first, the child values win.
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325595)))
        {
            var name = reader.GetLocalName();
            switch (name)
            {
                case var @case when @case == StringTable2.Lookup(-2076982264):
                    legend.Set(ReadLayout(context));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325625):
                    legend.Set(Read(context));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325579):
                    // An empty string is the fallback handed to ReadAttribute before
                    // ParseLegendPosition converts the text.
                    legend.Set(EnumNameTables.ParseLegendPosition(reader.ReadAttribute(string.Empty)));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076325611):
                    // ReadFlag is given true as its fallback, so an overlay child present without
                    // a usable value counts as true.
                    legend.Overlay = reader.ReadFlag(true);
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, legend.GetShapeProperties());
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076322351): // TextProperties.
                    Read(context, legend.GetTextProperties());
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076322431): // ExtLst.
                    ((IListHolder)legend).TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return legend;
    }

    /// <summary>
    /// Reads one legend entry. The hidden flag defaults to true when ReadFlag falls back, and the
    /// index child falls back to 0. Text properties go into the entry's own object, and extensions
    /// go to TabStops. The private overload is called only by the legend reader, for its
    /// legend-entry child.
    /// </summary>
    private static ZenbeMex.Drawing.Charts.ChartLegendEntry Read(ReaderContext context)
    {
        var entry = new ZenbeMex.Drawing.Charts.ChartLegendEntry();
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325625)))
        {
            var name = reader.GetLocalName(); // Текущий тег.
            switch (name)
            {
                case var @case when @case == StringTable2.Lookup(-2076322742):
                    entry.IsHidden = reader.ReadFlag(true);
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325552): // Индекс.
                    entry.SetIndex(reader.ReadAttribute(0));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076322351): // TextProperties.
                    Read(context, entry.GetTextProperties());
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322431): // ExtLst.
                    ((IListHolder)entry).TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return entry;
    }

    /// <summary>
    /// Collects category entries in document order. Each matching child becomes one
    /// ChartCategoryEntry, and any other child is skipped, so a container holding no matching
    /// children yields an empty collection, not null.
    /// </summary>
    internal static ChartCategoryCollection ReadInner(ReaderContext context)
    {
        var categories = new ChartCategoryCollection();
        while (context.GetReader().MoveToNextChild(StringTable2.Lookup(-2076325505)))
        {
            if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076325554))
            {
                categories.Add(ReadCategory(context));
            }
            else
            {
                SkipElement(context.GetReader());
            }
        }
        return categories;
    }

    /// <summary>
    /// Reads one category entry, which is tied to the chart's document through
    /// GetChartContext().GetDocument(). Its data-label child goes through the private label reader
    /// with null settings and a null series. Its marker, shape properties and text properties are
    /// filled in place on objects the entry already owns.
    /// </summary>
    private static ChartCategoryEntry ReadCategory(ReaderContext context)
    {
        var category = new ChartCategoryEntry(context.GetChartContext().GetDocument());
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325554)))
        {
            var name = reader.GetLocalName(); // Текущий тег.
            switch (name)
            {
                case var @case when @case == StringTable2.Lookup(-2076325521):
                    // Passing null for both settings and series makes the label reader build a
                    // ChartDataLabel with no shared defaults and no owning series.
                    category.Set(Read(context, (ChartDataLabelSettings)null, (ZenbeMex.Drawing.Charts.ChartSeries)null));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325552): // Индекс.
                    category.Set(reader.ReadAttribute(0));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076323651):
                    Read(context, category.GetMarker());
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, category.GetShapeProperties());
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076322351): // TextProperties.
                    Read(context, category.GetTextProperties());
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076322431): // ExtLst.
                    category.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return category;
    }

    /// <summary>
    /// Each property has its own fallback, handed to ReadAttribute or ReadFlag. Depth and height
    /// use 100, perspective uses 30, right-angle axes uses true, and both rotations use 0. A
    /// missing child leaves the layout's constructor value untouched, because its setter is never
    /// called.
    /// </summary>
    internal static ChartAxisLayout ReadAxisLayout(ReaderContext context)
    {
        var reader = context.GetReader();
        var layout = new ChartAxisLayout();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325427)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325532):
                    layout.SetDepthPercent(reader.ReadAttribute(100));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325495):
                    layout.SetHeightPercent(reader.ReadAttribute(100));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325446):
                    layout.SetPerspective(reader.ReadAttribute(30));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076325464):
                    layout.SetRightAngleAxes(reader.ReadFlag(true));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076325413):
                    layout.SetRotationX(reader.ReadAttribute(0));
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076325424):
                    layout.SetRotationY(reader.ReadAttribute(0));
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076322431): // ExtLst.
                    layout.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return layout;
    }

    /// <summary>
    /// Reads five boolean children into FlagSet4 through five setters, each with true as the
    /// ReadFlag fallback. The method takes the bare reader instead of the context because none of
    /// its children need nested parsers.
    /// </summary>
    internal static FlagSet4 Read(ReaderBase2 reader)
    {
        var flags = new FlagSet4();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325839)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325384):
                    flags.SetOption1(reader.ReadFlag(true));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076845571):
                    flags.SetOption2(reader.ReadFlag(true));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325394):
                    flags.SetOption3(reader.ReadFlag(true));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076325859):
                    flags.SetOption4(reader.ReadFlag(true));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076325875):
                    flags.SetOption5(reader.ReadFlag(true));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return flags;
    }

    /// <summary>
    /// Reads a level number, with 0 as the fallback, and a text label from element text. Extensions
    /// go to TabStops.
    /// </summary>
    internal static StyleState ReadStyleState(ReaderContext context)
    {
        var reader = context.GetReader();
        var state = new StyleState();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325796)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325856):
                    state.SetLevel(reader.ReadAttribute(0));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076914704):
                    state.SetLabel(reader.ReadText());
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076322431): // ExtLst.
                    state.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return state;
    }

    /// <summary>
    /// The format is marked visible before any child is read, so an empty element still yields a
    /// visible format. The up-bar and down-bar children first set their has-flag and then parse
    /// their wrapper through the AttributeValue ReadInner overload. The gap width falls back to
    /// 150.
    /// </summary>
    internal static void Read(ReaderContext context, ChartAreaFormat format)
    {
        format.SetVisible(true);
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325729)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325822):
                    format.SetHasUpBars(true);
                    ReadInner(context, format.GetUpBars());
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325773):
                    format.SetGapWidth(reader.ReadAttribute(150));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325780):
                    format.SetHasDownBars(true);
                    ReadInner(context, format.GetDownBars());
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322431): // ExtLst.
                    format.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
    }

    /// <summary>
    /// Gathers the integer value of each matching child, with 0 as the fallback, in document order.
    /// It returns an array, which is empty when no child matches.
    /// </summary>
    internal static int[] ReadInner(ReaderBase2 reader)
    {
        var values = IntList.Create();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325700)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076325746))
            {
                values.Add(reader.ReadAttribute(0));
            }
            else
            {
                SkipElement(reader);
            }
        }
        return values.ToArray();
    }

    /// <summary>
    /// Passes each matching child to the private ItemTable ReadInner, which stores one entry per
    /// child. Other children are skipped.
    /// </summary>
    internal static void Read(ReaderContext context, ItemTable table)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325666)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076325716))
            {
                ReadInner(context, table);
            }
            else
            {
                SkipElement(reader);
            }
        }
    }

    /// <summary>
    /// index and shapeProperties are local, and table.Set runs only after the loop, so the index
    /// child may come before or after the shape-properties child. Example: index child 3 followed
    /// by shape properties stores the parsed properties at key 3. With no index child, the entry is
    /// stored at key 0.
    /// </summary>
    private static void ReadInner(ReaderContext context, ItemTable table)
    {
        var reader = context.GetReader();
        var index = 0;
        var shapeProperties = new AttributeValue();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325716)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325552): // Индекс.
                    index = reader.ReadAttribute(0);
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, shapeProperties);
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        table.Set(index, shapeProperties);
    }

    /// <summary>
    /// Builds a data table tied to the given chart group and marks it visible before reading. The
    /// four border and legend-key children each fall back to true in ReadFlag. Shape and text
    /// properties are filled into the table's own objects.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartDataTable Read(ReaderContext context, ChartGroup group)
    {
        var reader = context.GetReader();
        var dataTable = new ZenbeMex.Drawing.Charts.ChartDataTable(group);
        dataTable.SetVisible(true);
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325116)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325681):
                    dataTable.HasHorizontalBorder = reader.ReadFlag(true);
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325646):
                    dataTable.HasLegendKeys = reader.ReadFlag(true);
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325661):
                    dataTable.HasOutlineBorder = reader.ReadFlag(true);
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076325103):
                    dataTable.HasVerticalBorder = reader.ReadFlag(true);
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, dataTable.GetShapeProperties());
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076322351): // TextProperties.
                    Read(context, dataTable.GetTextProperties());
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return dataTable;
    }

    /// <summary>
    /// Uses the current tag as the loop bound, so it serves whatever element name the caller is
    /// positioned on. The integer child falls back to 0, the picture-options child is parsed by
    /// ReadPictureOptions, and shape properties are filled in place.
    /// </summary>
    internal static ChartErrorBars ReadErrorBars(ReaderContext context)
    {
        var reader = context.GetReader();
        var tagName = reader.GetLocalName(); // Текущий тег.
        var errorBars = new ChartErrorBars();
        while (reader.MoveToNextChild(tagName))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325065):
                    errorBars.Set(reader.ReadAttribute(0));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325081):
                    errorBars.Set(ReadPictureOptions(reader));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, errorBars.GetShapeProperties());
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322431): // ExtLst.
                    errorBars.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return errorBars;
    }

    /// <summary>
    /// Reads the same attribute set as the legend reader into a ChartAxisBase tied to shapeProps:
    /// position with right as the fallback, a second enum, and a boolean. The child loop can then
    /// override that boolean through the child handled by the same lookup.
    /// </summary>
    internal static ChartAxisBase Read(IShapeProps shapeProps, ReaderContext context)
    {
        var reader = context.GetReader();
        var axisBase = new ChartAxisBase(shapeProps);
        while (reader.HasAttributes())
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076769932):
                    axisBase.Set(EnumNameTables.ParseNmlOrDefault(reader.GetValue(), ChartLegendPosition.Right));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325607):
                    axisBase.Set(EnumNameTables.ParseGsd(reader.GetValue()));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325611):
                    axisBase.Set(reader.ValueBool());
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        reader.MoveToElement();

        while (reader.MoveToNextChild(StringTable2.Lookup(-2076873805)))
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var case3 when case3 == StringTable2.Lookup(-2076982264):
                    axisBase.Set(ReadLayout(context));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076325611):
                    axisBase.Set(reader.ReadFlag(true));
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    // A new AttributeValue is installed before reading, so each shape-properties
                    // child replaces any earlier one instead of appending to it.
                    axisBase.Set(new AttributeValue());
                    Read(context, axisBase.GetShapeProperties());
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076766703):
                    axisBase.Set(ReadText(context));
                    break;
                case var case7 when case7 == StringTable2.Lookup(-2076322351): // TextProperties.
                    Read(context, axisBase.GetTextProperties());
                    break;
                case var case8 when case8 == StringTable2.Lookup(-2076322431): // ExtLst.
                    ((IListHolder)axisBase).TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        return axisBase;
    }

    /// <summary>
    /// Reads only attributes: a format code string and a source-linked boolean. After MoveToElement
    /// the reader stays on the element and no children are consumed, which leaves child handling to
    /// the caller's loop.
    /// </summary>
    internal static ChartFontSettings ReadNumberFormat(ReaderBase2 reader)
    {
        var settings = new ChartFontSettings();
        while (reader.HasAttributes())
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325046):
                    settings.SetFormatCode(reader.GetValue());
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324999):
                    settings.SetSourceLinked(reader.ValueBool());
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        reader.MoveToElement();
        return settings;
    }

    /// <summary>
    /// Fills an existing scaling object from child elements. Maximum and minimum become new
    /// AxisBound values with 0 as the fallback. The orientation text falls back to a looked-up
    /// string before ParseDae converts it.
    /// </summary>
    internal static void Read(ReaderContext context, ZenbeMex.Drawing.Charts.AxisScaling scaling)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076322814)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325010):
                    {
                        // NaN is the fallback, so a log-base child with no usable value leaves the
                        // scaling's log base unset instead of writing NaN into it. The continue
                        // moves on to the next child.
                        var logBase = reader.ReadAttribute(double.NaN);
                        if (double.IsNaN(logBase))
                            continue;

                        scaling.SetLogBase(logBase);
                        break;
                    }
                case var case1 when case1 == StringTable2.Lookup(-2076906731):
                    scaling.Maximum = new ZenbeMex.Drawing.Charts.AxisBound(reader.ReadAttribute(0d));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076906749):
                    scaling.Minimum = new ZenbeMex.Drawing.Charts.AxisBound(reader.ReadAttribute(0d));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076906695):
                    scaling.SetOrientation(EnumNameTables.ParseDae(reader.ReadAttribute(StringTable2.Lookup(-2076323755))));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076322431): // ExtLst.
                    ((IListHolder)scaling).TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads one attribute, gap width, into the BoolOrDoubleValue owned by the scaling, and skips
    /// the rest.
    /// </summary>
    internal static void Read(ReaderBase2 reader, ZenbeMex.Drawing.Charts.AxisScaling scaling)
    {
        while (reader.HasAttributes())
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325773):
                    Read(reader, scaling.GetGapWidth());
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        reader.MoveToElement();
    }

    /// <summary>
    /// Reads axis bounds and units that arrive as attributes. The bounds are replaced with new
    /// AxisBound values from ReadAxisBound. The major and minor units are filled in place through
    /// the BoolOrDoubleValue overload.
    /// </summary>
    internal static void Read(ReaderBase2 reader, ZenbeMex.Drawing.Charts.ChartAxis axis)
    {
        while (reader.HasAttributes())
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076906731):
                    axis.Scaling.Maximum = ReadAxisBound(reader);
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076906749):
                    axis.Scaling.Minimum = ReadAxisBound(reader);
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076322012):
                    Read(reader, axis.GetMajorUnit());
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076321964):
                    Read(reader, axis.GetMinorUnit());
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        reader.MoveToElement();
    }

    /// <summary>
    /// Reads the current attribute value. When it equals the looked-up keyword, the value is marked
    /// automatic and no number is parsed. Otherwise the text goes through
    /// NumberFormatter3.ParseDouble, and SetAuto is never called on that path.
    /// </summary>
    private static void Read(ReaderBase2 reader, BoolOrDoubleValue value)
    {
        var text = reader.GetValue(); // Текущее значение атрибута.
        if (text == StringTable2.Lookup(-2076768867))
        {
            value.SetAuto(true);
            return;
        }
        value.SetValue(NumberFormatter3.ParseDouble(text));
    }

    /// <summary>
    /// The same keyword check as the BoolOrDoubleValue reader, but it returns the shared AutoBound
    /// instance rather than building a new bound.
    /// </summary>
    private static ZenbeMex.Drawing.Charts.AxisBound ReadAxisBound(ReaderBase2 reader)
    {
        var text = reader.GetValue(); // Текущее значение атрибута.
        if (text == StringTable2.Lookup(-2076768867))
            return ZenbeMex.Drawing.Charts.AxisBound.AutoBound;
        return new ZenbeMex.Drawing.Charts.AxisBound(NumberFormatter3.ParseDouble(text));
    }

    /// <summary>
    /// Returns null when the element yields nothing: isEmpty starts true, and only a valid unit
    /// attribute in the ChartEx namespace or any child at all clears it. Example: an empty element
    /// in the classic namespace returns null, while one with a single skipped child returns an
    /// empty AxisDisplayUnit.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.AxisDisplayUnit ReadInner(IShapeProps shapeProps, ReaderContext context)
    {
        var reader = context.GetReader();
        var displayUnit = new ZenbeMex.Drawing.Charts.AxisDisplayUnit();

        var tagName = reader.GetLocalName(); // Текущий тэг.
        bool isEmpty = true;
        if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
        {
            var unit = reader.GetAttribute(StringTable2.Lookup(-2076324968), string.Empty);
            if (StringHelper.IsValid(unit))
            {
                displayUnit.Unit = EnumNameTables.ParseAxisBuiltInUnit(unit);
                isEmpty = false;
            }
        }

        while (reader.MoveToNextChild(tagName))
        {
            // isEmpty is cleared before the switch, so even a child that ends up skipped makes the
            // result non-null.
            isEmpty = false;
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076324971):
                    // The built-in unit text falls back to a looked-up string before
                    // ParseAxisBuiltInUnit.
                    displayUnit.Unit = EnumNameTables.ParseAxisBuiltInUnit(reader.ReadAttribute(StringTable2.Lookup(-2076323489)));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324933):
                    displayUnit.CustomUnit = reader.ReadAttribute(0d);
                    break;
                // Two different child names both produce the display-unit label through the same
                // reader.
                case var case2 when case2 == StringTable2.Lookup(-2076324940) || case2 == StringTable2.Lookup(-2076324903):
                    displayUnit.SetLabel(ReadDisplayUnitLabel(shapeProps, context));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322431): // ExtLst.
                    ((IListHolder)displayUnit).TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        if (isEmpty)
            return null;
        return displayUnit;
    }

    /// <summary>
    /// The label's loop uses the current tag, so either of the two label element names can be read.
    /// It fills layout, shape properties, text and text properties on a CloneableNode bound to
    /// shapeProps.
    /// </summary>
    private static CloneableNode ReadDisplayUnitLabel(IShapeProps shapeProps, ReaderContext context)
    {
        var reader = context.GetReader();
        var label = new CloneableNode(shapeProps);
        var tagName = reader.GetLocalName(); // Текущий тег.
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076982264):
                    label.Set(ReadLayout(context));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, label.GetShapeProperties());
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076766703):
                    label.Set(ReadText(context));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322351): // TextProperties.
                    Read(context, label.GetTextProperties());
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076322431): // ExtLst.
                    ((IListHolder)label).TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        return label;
    }

    /// <summary>
    /// Returns null unless the inner layout child is present. If that child repeats, each one
    /// builds a fresh ChartRichText and the last one wins. Extensions here are skipped through
    /// SkipExtensions instead of being stored.
    /// </summary>
    internal static ChartRichText ReadLayout(ReaderContext context)
    {
        var reader = context.GetReader();
        ChartRichText layout = null;
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076982264)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076324920):
                    layout = new ChartRichText();
                    Read(context, layout);
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076322431): // ExtLst.
                    SkipExtensions(reader);
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return layout;
    }

    /// <summary>
    /// Reads the four position and size numbers by fixed names with 0 as the fallback. It also
    /// reads four mode values sharing one looked-up fallback string, and a layout target parsed by
    /// ParseCsv.
    /// </summary>
    private static void Read(ReaderContext context, ChartRichText layout)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324920)))
        {
            switch (reader.GetLocalName())
            {
                case "h":
                    layout.SetHeight(reader.ReadAttribute(0d));
                    break;
                case "w":
                    layout.SetWidth(reader.ReadAttribute(0d));
                    break;
                case "x":
                    layout.SetX(reader.ReadAttribute(0d));
                    break;
                case "y":
                    layout.SetY(reader.ReadAttribute(0d));
                    break;
                case var @case when @case == StringTable2.Lookup(-2076324867):
                    layout.SetHeightMode(EnumNameTables.ParseJrl(reader.ReadAttribute(StringTable2.Lookup(-2076323816))));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324887):
                    layout.SetWidthMode(EnumNameTables.ParseJrl(reader.ReadAttribute(StringTable2.Lookup(-2076323816))));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076324891):
                    layout.SetXMode(EnumNameTables.ParseJrl(reader.ReadAttribute(StringTable2.Lookup(-2076323816))));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076325359):
                    layout.SetYMode(EnumNameTables.ParseJrl(reader.ReadAttribute(StringTable2.Lookup(-2076323816))));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076325363):
                    layout.SetLayoutTarget(EnumNameTables.ParseCsv(reader.ReadAttribute(StringTable2.Lookup(-2076323833))));
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076322431): // ExtLst.
                    layout.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads a text element that may hold a rich-text tree, a plain string, a formula-backed run
    /// set or a nested value. A tree child gets a fresh BlockContainer2, which
    /// ChartElementWriter.Read fills until the end of that child's own name.
    /// </summary>
    internal static FieldValue ReadText(ReaderContext context)
    {
        var reader = context.GetReader();
        var text = new FieldValue();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076766703)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325326):
                    text.SetTree(new BlockContainer2());
                    ChartElementWriter.Read(context, text.GetTree(), StringTable2.Lookup(-2076325326));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076887474):
                    text.SetText(reader.ReadText());
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325329):
                    // The run set comes from ReadFormula, which reads the child under its own tag
                    // and picks its entry kind from that tag.
                    text.SetRuns(ReadFormula(context));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076325286):
                    Read(context, text);
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076322431): // ExtLst.
                    text.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return text;
    }

    /// <summary>
    /// Reads a nested value. Its styled-text child gets a fresh TextAndStyleHolder that is filled
    /// in place, and its plain-text child sets the value's text.
    /// </summary>
    private static void Read(ReaderContext context, FieldValue value)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325286)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076887042):
                    value.SetTable(new TextAndStyleHolder());
                    Read(reader, value.GetTable());
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076887474):
                    value.SetText(reader.ReadText());
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the formula from the matching child, or null if there is none. A repeated child
    /// overwrites the earlier result. The container name is the same lookup that ReadGuid and
    /// ReadDataLabelSettings loop over.
    /// </summary>
    internal static ChartFormulaBlock ReadFormulaBlock(ReaderContext context)
    {
        var reader = context.GetReader();
        ChartFormulaBlock formula = null;
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325249)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076325291))
            {
                formula = ReadFormula(context);
            }
            else
            {
                SkipElement(reader);
            }
        }
        return formula;
    }

    /// <summary>
    /// Starts from Guid.Empty and keeps it when the attribute is missing or empty. A non-empty
    /// value is handed to the System.Guid string constructor, which throws FormatException for text
    /// it cannot parse. A later matching child overwrites an earlier one.
    /// </summary>
    internal static System.Guid ReadGuid(ReaderContext context)
    {
        var reader = context.GetReader();
        var guid = System.Guid.Empty;
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325249)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076325259))
            {
                var value = reader.GetAttribute(StringTable2.Lookup(-2076800189), string.Empty);
                if (value != string.Empty)
                {
                    guid = new System.Guid(value);
                }
            }
            else
            {
                SkipElement(reader);
            }
        }
        return guid;
    }

    /// <summary>
    /// The current tag decides both the loop bound and the block's EntryKind2 through GetEntryKind,
    /// and a kind attribute is parsed by ParseNix before any child is read. levelIndex counts level
    /// children in document order, so the first is level 0, the next level 1, and so on. Each
    /// level's values land in that slot of the block's table.
    /// </summary>
    internal static ChartFormulaBlock ReadFormula(ReaderContext context)
    {
        var reader = context.GetReader();
        var tagName = reader.GetLocalName(); // Текущий тег.
        var formula = new ChartFormulaBlock(GetEntryKind(tagName));
        var levelIndex = 0;
        var kind = EnumNameTables.ParseNix(reader.GetAttribute(StringTable2.Lookup(-2076907344), string.Empty));
        formula.SetKind(kind);
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076887042):
                    Read(reader, formula.GetText());
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325274):
                    Read(reader, formula.GetAlternateText());
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325185):
                // Three child names route into the single-level ReadInner, which reads a format
                // code and points. Another routes into the multi-level Read.
                case var case3 when case3 == StringTable2.Lookup(-2076325219):
                    ReadInner(context, formula.GetTable());
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076325234):
                    ReadInner(context, formula.GetTable());
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076325214):
                    Read(context, formula.GetTable());
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076770001):
                    // The isNumeric flag is true only when the block's tag is the one GetEntryKind
                    // maps to Variation. That choice decides whether the level's points are parsed
                    // as numbers or kept as text.
                    Read(reader, formula.GetTable(), tagName == StringTable2.Lookup(-2076325173), levelIndex);
                    levelIndex++;
                    break;
                case var case7 when case7 == StringTable2.Lookup(-2076322431): // ExtLst.
                    formula.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        return formula;
    }

    /// <summary>
    /// The style attribute is read before ReadText, while the reader is still on the element whose
    /// attributes it needs.
    /// </summary>
    private static void Read(ReaderBase2 reader, TextAndStyleHolder holder)
    {
        holder.SetStyle(EnumNameTables.ParseUmd(reader.GetAttribute(StringTable2.Lookup(-2076849706), string.Empty)));
        holder.SetText(reader.ReadText());
    }

    /// <summary>
    /// Maps an element name to an entry kind. Two names map to Style, two to Text, and one each to
    /// Variation and Number. Any other name, including an empty one, falls to EntryKind2.None.
    /// </summary>
    private static EntryKind2 GetEntryKind(string tagName)
    {
        switch (tagName)
        {
            case var z4s when z4s == StringTable2.Lookup(-2076325178):
            case var z4t when z4t == StringTable2.Lookup(-2076325143):
                return EntryKind2.Style;
            case var z4u when z4u == StringTable2.Lookup(-2076325173):
                return EntryKind2.Variation;
            case var z4v when z4v == StringTable2.Lookup(-2076325148):
                return EntryKind2.Number;
            case var z4w when z4w == StringTable2.Lookup(-2076325329):
            case var z4x when z4x == StringTable2.Lookup(-2076325291):
                return EntryKind2.Text;
            default:
                return EntryKind2.None;
        }
    }

    /// <summary>
    /// Reads a multi-level cache: a point count, then one child per level. levelIndex increases
    /// after each level child, so levels are numbered 0, 1, 2 by document order. Levels are always
    /// read as text here, because isNumeric is passed as false.
    /// </summary>
    internal static void Read(ReaderContext context, ChartCacheTable table)
    {
        var reader = context.GetReader();

        var tagName = reader.GetLocalName(); // Текущий тег.
        var levelIndex = 0;
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076324585):
                    table.SetPointCount(reader.ReadAttribute(0));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076770001):
                    Read(reader, table, false, levelIndex);
                    levelIndex++;
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076322431): // ExtLst.
                    table.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
    }

    /// <summary>
    /// In the ChartEx namespace, a level's attributes build a ColorEntry. The colour list is padded
    /// with nulls until its count equals level, and then this entry is added. Example: level 2 on a
    /// table with no colours adds two nulls and then the entry at position 2, which keeps colour
    /// positions aligned with level numbers.
    /// </summary>
    private static void Read(ReaderBase2 reader, ChartCacheTable table, bool isNumeric, int level)
    {
        if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
        {
            var color = new ColorEntry();
            while (reader.HasAttributes())
                switch (reader.GetLocalName())
                {
                    case var @case when @case == StringTable2.Lookup(-2076324585):
                        color.SetIndex(reader.ValueInt());
                        break;
                    case var case1 when case1 == StringTable2.Lookup(-2076325046):
                        color.SetLabel(reader.GetValue());
                        break;
                    case var case2 when case2 == StringTable2.Lookup(-2076914704):
                        color.SetAlias(reader.GetValue());
                        break;
                    default:
                        SkipAttribute(reader);
                        break;
                }
            while (table.GetColors().Count < level)
                table.AddColor((ColorEntry)null);
            table.AddColor(color);
        }
        // MoveToElement runs in both namespaces, so the point loop below always starts from the
        // element.
        reader.MoveToElement();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076770001)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076874063))
            {
                var entry = Read(reader, isNumeric ? EntryKind2.Number : EntryKind2.Text);
                // Points are matched to rows by their index. A row found by table lookup receives
                // this level's value, and only a missing row is created and added, so one row
                // gathers the values of every level.
                var row = (ChartCacheRow)(object)table[entry.GetIndex()];
                if (isNumeric)
                {
                    if (row == null)
                    {
                        // Numeric levels create CategoryAxis rows that share the table's colour
                        // list. Text levels create SingleLevelSeriesValues rows. SetValue then
                        // stores the raw number or the text at this level's slot.
                        row = new CategoryAxis(entry.GetIndex(), table.GetColors());
                        table.AddEntry((DataPoint)row);
                    }
                    row.SetValue((object)entry.RawValue(), level);
                }
                else
                {
                    if (row == null)
                    {
                        row = new SingleLevelSeriesValues(entry.GetIndex());
                        table.AddEntry((DataPoint)row);
                    }
                    row.SetValue((object)entry.Text(), level);
                }
            }
            else
            {
                SkipElement(reader);
            }
        }
    }

    /// <summary>
    /// Reads a single-level cache under the current tag: a format code, a point count and one entry
    /// per point, parsed according to the table's own kind.
    /// </summary>
    internal static void ReadInner(ReaderContext context, ChartCacheTable table)
    {
        var reader = context.GetReader();
        var tagName = reader.GetLocalName(); // Текущий тег.
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325046):
                    table.SetFormatCode(reader.ReadText());
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324585):
                    table.SetPointCount(reader.ReadAttribute(0));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076874063):
                    table.AddEntry(Read(reader, table.GetKind()));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322431): // ExtLst.
                    table.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        // Runs after the loop, so the table's format code applies even if it appears after the
        // points. Example: for a Number table with format code F and points without their own
        // format, each such point ends up with F, while a point that already has one keeps it.
        if (table.GetKind() == EntryKind2.Number)
        {
            foreach (FormattedValue value in table)
            {
                if (!StringHelper.IsValid(value.GetFormat()))
                {
                    value.SetFormat(table.GetFormatCode());
                }
            }
        }
    }

    /// <summary>
    /// Reads one cache point. The index and format code come from attributes, with index falling
    /// back to 0 and text staying null when absent. In the ChartEx namespace the value is the
    /// element's own text. Otherwise it is the text of a matching child, and a repeated child keeps
    /// the last one.
    /// </summary>
    internal static DataPoint Read(ReaderBase2 reader, EntryKind2 kind)
    {
        var index = 0;
        string text = null;
        string formatCode = null;
        var isChartEx = reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false);
        while (reader.HasAttributes())
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076325552): // Индекс.
                    index = reader.ValueInt();
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076325046):
                    formatCode = reader.GetValue();
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        reader.MoveToElement();
        if (isChartEx)
        {
            text = reader.ReadText();
        }
        else
        {
            while (reader.MoveToNextChild(StringTable2.Lookup(-2076874063)))
                switch (reader.GetLocalName())
                {
                    case var case2 when case2 == StringTable2.Lookup(-2076887474):
                        text = reader.ReadText();
                        break;
                    default:
                        SkipElement(reader);
                        break;
                }
        }
        // Text kind returns a NamedEntry holding the raw string. Every other kind, Style and
        // Variation included, parses the text as a double into a FormattedValue with the point's
        // own format code.
        if (kind == EntryKind2.Text)
        {
            return new NamedEntry(index, text);
        }
        var value = NumberFormatter3.ParseDouble(text);
        return new FormattedValue(index, value, formatCode);
    }

    /// <summary>
    /// Builds a data point whose values are stored by Orientation2 key in its property set. In the
    /// ChartEx namespace the index comes from an attribute, but an index child read later in the
    /// loop overwrites it, because it writes the same key.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartDataPoint Read(ReaderContext context, ChartContext chartContext)
    {
        var reader = context.GetReader();
        var dataPoint = new ZenbeMex.Drawing.Charts.ChartDataPoint(chartContext);
        var tagName = reader.GetLocalName(); // Текущий тег.
        if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
        {
            dataPoint.GetProperties().Set(Orientation2.Index, reader.GetAttributeInt(StringTable2.Lookup(-2076325552), 0)); // Индекс.
        }
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076324607):
                    dataPoint.GetProperties().Set(Orientation2.Bubble3D, reader.ReadFlag(true));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324558):
                    dataPoint.GetProperties().Set(Orientation2.Explosion, reader.ReadAttribute(0));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076325552): // Индекс.
                    dataPoint.GetProperties().Set(Orientation2.Index, reader.ReadAttribute(0));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076324574):
                    dataPoint.GetProperties().Set(Orientation2.InvertIfNegative, reader.ReadFlag(true));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076323651):
                    // A fresh marker tied to the same chart context is filled by the marker reader
                    // and then stored, so each marker child replaces the stored one.
                    var marker = new ZenbeMex.Drawing.Charts.ChartMarker(chartContext);
                    Read(context, marker);
                    dataPoint.GetProperties().Set(Orientation2.Marker, marker);
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076325081):
                    dataPoint.GetProperties().Set(Orientation2.PictureOptions, ReadPictureOptions(reader));
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    var shapeProperties = new AttributeValue();
                    Read(context, shapeProperties);
                    dataPoint.GetProperties().Set(Orientation2.ShapeProperties, shapeProperties);
                    break;
                case var case7 when case7 == StringTable2.Lookup(-2076322431): // ExtLst.
                    dataPoint.GetProperties().Set(Orientation2.Extensions, ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        return dataPoint;
    }

    /// <summary>
    /// Reads picture options from child elements. Three boolean children fall back to true, a
    /// settings enum falls back to a looked-up string before ParseNtp, and the scale falls back to
    /// 0.
    /// </summary>
    internal static RenderState4 ReadPictureOptions(ReaderBase2 reader)
    {
        var options = new RenderState4();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076325081)))
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076324533):
                    options.SetClosed(reader.ReadFlag(true));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324486):
                    options.SetReady(reader.ReadFlag(true));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076324497):
                    options.SetDirty(reader.ReadFlag(true));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076324452):
                    options.SetSettings(EnumNameTables.ParseNtp(reader.ReadAttribute(StringTable2.Lookup(-2076876362))));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076324480):
                    options.SetScale(reader.ReadAttribute(0d));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }

        return options;
    }

    /// <summary>
    /// Stores marker values by ChartMarkerProperty key. The size falls back to 7, shape properties
    /// go into a fresh AttributeValue for each child, and the symbol text falls back to a looked-up
    /// string before ParseMarkerSymbol.
    /// </summary>
    internal static void Read(ReaderContext context, ZenbeMex.Drawing.Charts.ChartMarker marker)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076323651)))
        {
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076726193):
                    marker.GetProperties().Set(ChartMarkerProperty.Size, reader.ReadAttribute(7));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    var shapeProperties = new AttributeValue();
                    Read(context, shapeProperties);
                    marker.GetProperties().Set(ChartMarkerProperty.ShapeProperties, shapeProperties);
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2077086873):
                    marker.GetProperties().Set(ChartMarkerProperty.Symbol, EnumNameTables.ParseMarkerSymbol(reader.ReadAttribute(StringTable2.Lookup(-2076936680))));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076322431): // ExtLst.
                    marker.GetProperties().Set(ChartMarkerProperty.Extensions, ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the label collection for a series, or with no series when series is null, and marks
    /// the series as having labels. Children in the first case group edit the collection's shared
    /// default settings. The two per-label names each add one ChartDataLabel that starts from those
    /// defaults. labels.Complete runs once after all children.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartDataLabelCollection Read(ReaderContext context, ChartContext chartContext, ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        var reader = context.GetReader();
        var labels = new ZenbeMex.Drawing.Charts.ChartDataLabelCollection(chartContext, series);

        if (series != null)
        {
            series.SetHasDataLabels(true);
        }

        var settings = labels.GetDefaultSettings();
        var tagName = reader.GetLocalName(); // Текущий тег.

        if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
        {
            // In the ChartEx namespace the default position comes from an attribute. An empty or
            // invalid string leaves the position unset.
            var position = reader.GetAttribute(StringTable2.Lookup(-2076769932), string.Empty);
            if (StringHelper.IsValid(position))
                settings.Set(DataLabelPart.Position, EnumNameTables.ParseChartDataLabelPosition(position));
        }
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076322742):
                case var case1 when case1 == StringTable2.Lookup(-2076322431): // ExtLst.
                case var case2 when case2 == StringTable2.Lookup(-2076322747):
                case var case3 when case3 == StringTable2.Lookup(-2076324439):
                case var case4 when case4 == StringTable2.Lookup(-2076324389):
                case var case5 when case5 == StringTable2.Lookup(-2076984750):
                case var case6 when case6 == StringTable2.Lookup(-2076324376):
                case var case7 when case7 == StringTable2.Lookup(-2076324834):
                case var case8 when case8 == StringTable2.Lookup(-2076324852):
                case var case9 when case9 == StringTable2.Lookup(-2076324814):
                case var case10 when case10 == StringTable2.Lookup(-2076324832):
                case var case11 when case11 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                case var case12 when case12 == StringTable2.Lookup(-2076322351): // TextProperties.
                case var case13 when case13 == StringTable2.Lookup(-2076324768):
                case var case14 when case14 == StringTable2.Lookup(-2076324411):
                case var case15 when case15 == StringTable2.Lookup(-2076324740):
                    // Each of these children is passed to the settings reader with the reader
                    // positioned on it. That reader handles one element and does not loop.
                    Read(context, settings, false);
                    break;
                case var case16 when case16 == StringTable2.Lookup(-2076324395):
                case var case17 when case17 == StringTable2.Lookup(-2076325521):
                    labels.Add(Read(context, settings, series));
                    break;
                case var case18 when case18 == StringTable2.Lookup(-2076324790):
                    // The hide child names a label by an index attribute that falls back to -1. A
                    // missing or negative index is ignored. Otherwise the label at that index is
                    // marked hidden.
                    var hiddenIndex = reader.GetAttributeInt(StringTable2.Lookup(-2076325552), -1);
                    if (hiddenIndex < 0)
                        break;
                    labels[hiddenIndex].IsHidden = true;
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        labels.Complete();
        return labels;
    }

    /// <summary>
    /// Reads one data label whose settings start from the shared defaults. In the ChartEx
    /// namespace, index and position arrive as attributes. Every child is then passed, one at a
    /// time, to the settings reader, so a label accepts the same child set as the shared defaults.
    /// </summary>
    private static ZenbeMex.Drawing.Charts.ChartDataLabel Read(ReaderContext context, ChartDataLabelSettings settings, ZenbeMex.Drawing.Charts.ChartSeries series)
    {
        var reader = context.GetReader();
        var label = new ZenbeMex.Drawing.Charts.ChartDataLabel(settings, series);
        var tagName = reader.GetLocalName(); // Текущий тег.
        if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
        {
            while (reader.HasAttributes())
                switch (reader.GetLocalName())
                {
                    case var @case when @case == StringTable2.Lookup(-2076325552): // Индекс.
                        label.SetIndex(reader.ValueInt());
                        break;
                    case var case1 when case1 == StringTable2.Lookup(-2076769932):
                        label.GetSettings().Set(DataLabelPart.Position, EnumNameTables.ParseChartDataLabelPosition(reader.GetValue()));
                        break;
                    default:
                        SkipAttribute(reader);
                        break;
                }
            reader.MoveToElement();
        }
        while (reader.MoveToNextChild(tagName))
        {
            Read(context, label.GetSettings(), false);
        }
        return label;
    }

    /// <summary>
    /// Builds standalone settings with no parent. Each child of the container is read with
    /// isExtended set to true, so shape properties are parsed as a DataLabelTextBody rather than a
    /// plain AttributeValue.
    /// </summary>
    internal static ChartDataLabelSettings ReadDataLabelSettings(ReaderContext context)
    {
        var settings = new ChartDataLabelSettings((ChartDataLabelSettings)null, context.GetChartContext(), false);
        while (context.GetReader().MoveToNextChild(StringTable2.Lookup(-2076325249)))
        {
            Read(context, settings, true);
        }
        return settings;
    }

    /// <summary>
    /// Handles exactly one element, the one the reader is on, and writes at most one DataLabelPart,
    /// or three for the show-flags child. Callers supply the loop. Most boolean parts fall back to
    /// true in ReadFlag. The position text falls back to a looked-up string before
    /// ParseChartDataLabelPosition.
    /// </summary>
    private static void Read(ReaderContext context, ChartDataLabelSettings settings, bool isExtended)
    {
        var reader = context.GetReader();
        switch (reader.GetLocalName()) // Текущий тег.
        {
            case var @case when @case == StringTable2.Lookup(-2076322742):
                settings.Set(DataLabelPart.Delete, reader.ReadFlag(true));
                break;
            case var case1 when case1 == StringTable2.Lookup(-2076324439):
                settings.Set(DataLabelPart.Position, EnumNameTables.ParseChartDataLabelPosition(reader.ReadAttribute(StringTable2.Lookup(-2076873741))));
                break;
            case var case2 when case2 == StringTable2.Lookup(-2076325552): // Индекс.
                settings.Set(DataLabelPart.Index, reader.ReadAttribute(0));
                break;
            case var case3 when case3 == StringTable2.Lookup(-2076982264):
                settings.Set(DataLabelPart.Layout, ReadLayout(context));
                break;
            case var case4 when case4 == StringTable2.Lookup(-2076322747):
                settings.Set(DataLabelPart.NumberFormat, ReadNumberFormat(reader));
                break;
            case var case5 when case5 == StringTable2.Lookup(-2076984750):
                settings.Set(DataLabelPart.Separator, reader.ReadText());
                break;
            case var case6 when case6 == StringTable2.Lookup(-2076324411):
                settings.Set(DataLabelPart.ShowBubbleSize, reader.ReadFlag(true));
                break;
            case var case7 when case7 == StringTable2.Lookup(-2076324376):
                settings.Set(DataLabelPart.ShowCategoryName, reader.ReadFlag(true));
                break;
            case var case8 when case8 == StringTable2.Lookup(-2076324740):
                settings.Set(DataLabelPart.ShowLegendKey, reader.ReadFlag(true));
                break;
            case var case9 when case9 == StringTable2.Lookup(-2076324834):
                settings.Set(DataLabelPart.ShowPercent, reader.ReadFlag(true));
                break;
            case var case10 when case10 == StringTable2.Lookup(-2076324852):
                settings.Set(DataLabelPart.ShowSeriesName, reader.ReadFlag(true));
                break;
            case var case11 when case11 == StringTable2.Lookup(-2076324389):
                settings.Set(DataLabelPart.ShowValue, reader.ReadFlag(true));
                break;
            case var case12 when case12 == StringTable2.Lookup(-2076324832):
                settings.Set(DataLabelPart.ShowLeaderLines, reader.ReadFlag(true));
                break;
            case var case13 when case13 == StringTable2.Lookup(-2076324678):
                settings.Set(DataLabelPart.ShowDataLabelsRange, reader.ReadFlag(true));
                break;
            case var case14 when case14 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                // isExtended picks the parser for the same element name. With true,
                // ChartTextReader fills a DataLabelTextBody stored as TextBody. With false, the
                // AttributeValue reader fills plain ShapeProperties.
                if (isExtended)
                {
                    var textBody = new DataLabelTextBody();
                    ChartTextReader.Read(context, (IStyleSet)textBody);
                    settings.Set(DataLabelPart.TextBody, textBody);
                }
                else
                {
                    var shapeProperties = new AttributeValue();
                    Read(context, shapeProperties);
                    settings.Set(DataLabelPart.ShapeProperties, shapeProperties);
                }
                break;
            case var case15 when case15 == StringTable2.Lookup(-2076766703):
                settings.Set(DataLabelPart.Text, ReadText(context));
                break;
            case var case16 when case16 == StringTable2.Lookup(-2076322351): // TextProperties.
                var textProperties = new ChartAxis3();
                Read(context, textProperties);
                settings.Set(DataLabelPart.TextProperties, textProperties);
                break;
            case var case17 when case17 == StringTable2.Lookup(-2076324814):
                var leaderLines = new AttributeValue();
                // Leader lines use the wrapper form of ReadInner, which looks inside the child for
                // a shape-properties element.
                ReadInner(context, leaderLines);
                settings.Set(DataLabelPart.LeaderLines, leaderLines);
                break;
            case var case18 when case18 == StringTable2.Lookup(-2076324768):
                // Three show flags are read from attributes of one element, with fallbacks false,
                // false and true. A bare element therefore shows values only.
                settings.Set(DataLabelPart.ShowSeriesName, reader.GetAttributeBool(StringTable2.Lookup(-2076324655), false));
                settings.Set(DataLabelPart.ShowCategoryName, reader.GetAttributeBool(StringTable2.Lookup(-2076324672), false));
                settings.Set(DataLabelPart.ShowValue, reader.GetAttributeBool(StringTable2.Lookup(-2076847359), true));
                break;
            case var case19 when case19 == StringTable2.Lookup(-2076324704):
                settings.Set(DataLabelPart.AutoText, reader.ReadFlag(true));
                break;
            case var case20 when case20 == StringTable2.Lookup(-2076324713):
                Read(reader, settings);
                break;
            case var case21 when case21 == StringTable2.Lookup(-2076322431): // ExtLst.
                settings.Set(DataLabelPart.Extensions, ChartFormatter2.ReadExtensions(context));
                break;
            default:
                SkipElement(reader);
                break;
        }
    }

    /// <summary>
    /// Collects unescaped strings until the reader's local name equals the list's own name again.
    /// The list is stored as FieldTable only when at least one string was read, so an empty list
    /// leaves the part unset.
    /// </summary>
    private static void Read(ReaderBase2 reader, ChartDataLabelSettings settings)
    {
        var entries = new System.Collections.Generic.List<string>();
        reader.MoveToNextChild(StringTable2.Lookup(-2076324713));
        while (reader.GetLocalName() != StringTable2.Lookup(-2076324713))
        {
            var entry = StringUnescaper.Unescape(reader.GetReader());
            entries.Add(entry);
        }

        if (entries.Count > 0)
        {
            settings.Set(DataLabelPart.FieldTable, entries);
        }
    }

    /// <summary>
    /// Reads label options: three enum children from empty-string fallbacks, primary and secondary
    /// data into option-owned tables through the multi-level cache reader, a boolean, shape
    /// properties and a number with 0 as the fallback.
    /// </summary>
    internal static ChartDataLabelOptions ReadDataLabelOptions(ReaderContext context)
    {
        var reader = context.GetReader();
        var options = new ChartDataLabelOptions();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324041)))
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076324619):
                    options.Set(EnumNameTables.ParseCuo(reader.ReadAttribute(string.Empty)));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324085):
                    options.Set(EnumNameTables.ParseJtd(reader.ReadAttribute(string.Empty)));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076324636):
                    options.Set(EnumNameTables.ParseQyc(reader.ReadAttribute(string.Empty)));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076890459):
                    Read(context, options.GetPrimary().GetData());
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076887630):
                    Read(context, options.GetSecondary().GetData());
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076324090):
                    options.Set(reader.ReadFlag(true));
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, options.GetShapeProperties());
                    break;
                case var case7 when case7 == StringTable2.Lookup(-2076800189):
                    options.Set(reader.ReadAttribute(0d));
                    break;
                case var case8 when case8 == StringTable2.Lookup(-2076322431): // ExtLst.
                    options.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return options;
    }

    /// <summary>
    /// Any child other than the wrapper name goes through ReadCacheEntry. A non-null result
    /// replaces the raw table, and ReadCacheEntry has already skipped unrecognised children, which
    /// come back as null.
    /// </summary>
    internal static void Read(ReaderContext context, TableCache cache)
    {
        var reader = context.GetReader();
        var tagName = reader.GetLocalName(); // Текущий тег.
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076324063):
                    ReadInner(context, cache);
                    break;
                default:
                    ChartFormulaBlock entry = ReadCacheEntry(context);
                    if (entry != null)
                        cache.SetRawTable(entry);
                    break;
            }
    }

    /// <summary>
    /// Splits the wrapper into two lists. One child feeds raw tables and the other feeds cached
    /// tables, and any other name is skipped.
    /// </summary>
    private static void ReadInner(ReaderContext context, TableCache cache)
    {
        var reader = context.GetReader();
        var tagName = reader.GetLocalName(); // Текущий тег.
        while (reader.MoveToNextChild(tagName))
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076324022):
                    ReadRawTables(context, cache);
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324027):
                    ReadCachedTables(context, cache);
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
    }

    /// <summary>
    /// Each entry read here replaces the raw table through SetRawTable, so the last entry in the
    /// list is the one kept.
    /// </summary>
    private static void ReadRawTables(ReaderContext context, TableCache cache)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324022)))
        {
            var entry = ReadCacheEntry(context);
            if (entry != null)
                cache.SetRawTable(entry);
        }
    }

    /// <summary>
    /// Each entry is handed to CacheTable, one call per entry. Null results from skipped elements
    /// are dropped.
    /// </summary>
    private static void ReadCachedTables(ReaderContext context, TableCache cache)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324027)))
        {
            ChartFormulaBlock entry = ReadCacheEntry(context);
            if (entry != null)
                cache.CacheTable(entry);
        }
    }

    /// <summary>
    /// Turns one element into a ChartFormulaBlock by its name. Text and number caches use the
    /// single-level reader, which applies format codes. The style cache uses the multi-level
    /// reader. Four formula names go to ReadFormula. Anything else is skipped and yields null.
    /// </summary>
    private static ChartFormulaBlock ReadCacheEntry(ReaderContext context)
    {
        var reader = context.GetReader();
        switch (reader.GetLocalName()) // Текущий тег.
        {
            case var @case when @case == StringTable2.Lookup(-2076323978):
                var textTable = new ChartCacheTable(EntryKind2.Text);
                ReadInner(context, textTable);
                return new ChartFormulaBlock(textTable);
            case var case1 when case1 == StringTable2.Lookup(-2076323940):
                var styleTable = new ChartCacheTable(EntryKind2.Style);
                Read(context, styleTable);
                return new ChartFormulaBlock(styleTable);
            case var case2 when case2 == StringTable2.Lookup(-2076323999):
                var numberTable = new ChartCacheTable(EntryKind2.Number);
                ReadInner(context, numberTable);
                return new ChartFormulaBlock(numberTable);
            case var case3 when case3 == StringTable2.Lookup(-2076325291) || case3 == StringTable2.Lookup(-2076325329) || case3 == StringTable2.Lookup(-2076325148) || case3 == StringTable2.Lookup(-2076325178):
                return ReadFormula(context);
            default:
                SkipElement(reader);
                return null;
        }
    }

    /// <summary>
    /// Reads a trendline into AxisValueSet. Forward, backward and intercept fall back to 0, order
    /// and period fall back to 0, and both display flags fall back to true. The label is parsed by
    /// ReadTrendlineLabel and the type by ParseRbk from an empty-string fallback.
    /// </summary>
    internal static AxisValueSet ReadTrendline(ReaderContext context)
    {
        var reader = context.GetReader();
        var trendline = new AxisValueSet();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324349)))
        {
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076323876):
                    trendline.SetForward(reader.ReadAttribute(0d));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076323961):
                    trendline.SetBackward(reader.ReadAttribute(0d));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076323935):
                    trendline.SetDisplayEquation(reader.ReadFlag(true));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076323920):
                    trendline.SetDisplayRSquared(reader.ReadFlag(true));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076323890):
                    trendline.SetIntercept(reader.ReadAttribute(0d));
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076914704):
                    trendline.SetName(reader.ReadText());
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076323842):
                    trendline.SetOrder(reader.ReadAttribute(0));
                    break;
                case var case7 when case7 == StringTable2.Lookup(-2076887594):
                    trendline.SetPeriod(reader.ReadAttribute(0));
                    break;
                case var case8 when case8 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, trendline.GetShapeProperties());
                    break;
                case var case9 when case9 == StringTable2.Lookup(-2076323862):
                    trendline.SetLabel(ReadTrendlineLabel(context));
                    break;
                case var case10 when case10 == StringTable2.Lookup(-2076324321):
                    trendline.SetType(EnumNameTables.ParseRbk(reader.ReadAttribute(string.Empty)));
                    break;
                case var case11 when case11 == StringTable2.Lookup(-2076322431): // ExtLst.
                    trendline.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return trendline;
    }

    /// <summary>
    /// Fills a trendline label with number format, shape properties, layout, text and text
    /// properties. It reuses the shared readers, so these children parse the same way as on axes
    /// and legends.
    /// </summary>
    private static ChartTrendlineSet ReadTrendlineLabel(ReaderContext context)
    {
        var reader = context.GetReader();
        var label = new ChartTrendlineSet();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076323862)))
        {
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076322747):
                    label.Set(ReadNumberFormat(reader));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    Read(context, label.GetShapeProperties());
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076982264):
                    label.Set(ReadLayout(context));
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076766703):
                    label.Set(ReadText(context));
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076322351): // TextProperties.
                    Read(context, label.GetTextProperties());
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076322431): // ExtLst.
                    label.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return label;
    }

    /// <summary>
    /// The index is read from an attribute before the child loop, falling back to 0. A
    /// shape-properties child installs a fresh AttributeValue, so a repeated one replaces the
    /// earlier.
    /// </summary>
    internal static ChartTextProperties ReadFormatEntry(ReaderContext context)
    {
        var reader = context.GetReader();
        var entry = new ChartTextProperties();
        entry.SetIndex(reader.GetAttributeInt(StringTable2.Lookup(-2076325552), 0)); // Индекс.
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324301)))
        {
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076322396): // ShapeProperties.
                    entry.SetShapeProperties(new AttributeValue());
                    Read(context, entry.GetShapeProperties());
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076322431): // ExtLst.
                    entry.TabStops(ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return entry;
    }

    /// <summary>
    /// Writes into two caller-chosen keys, so one method serves more than one tick-mark property.
    /// The attribute value is parsed by ParseAxisTickMark even when empty. Only the extension child
    /// is stored, under extensionsKey, and all others are skipped.
    /// </summary>
    internal static void Read(ReaderContext context, AxisOptions options, AxisPropertyKey valueKey, AxisPropertyKey extensionsKey)
    {
        var reader = context.GetReader();
        var tagName = reader.GetLocalName(); // Текущий тег.
        options.SetProperty(valueKey, EnumNameTables.ParseAxisTickMark(reader.GetAttribute(StringTable2.Lookup(-2076907344), string.Empty)));
        while (reader.MoveToNextChild(tagName))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076322431)) // ExtLst.
            {
                options.SetProperty(extensionsKey, ChartFormatter2.ReadExtensions(context));
            }
            else
            {
                SkipElement(reader);
            }
        }
    }

    /// <summary>
    /// Each of the three line children is parsed by ElementParser2.ParseNode with the context's
    /// parse state, and a repeated child replaces the earlier node.
    /// </summary>
    internal static ChartAreaOptions ReadAreaOptions(ReaderContext context)
    {
        var reader = context.GetReader();
        var options = new ChartAreaOptions();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324231)))
        {
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076324306):
                    options.SetDropLines(ElementParser2.ParseNode(reader, context.GetParseState()));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324257):
                    options.SetHighLowLines(ElementParser2.ParseNode(reader, context.GetParseState()));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076324280):
                    options.SetSeriesLines(ElementParser2.ParseNode(reader, context.GetParseState()));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
        return options;
    }

    /// <summary>
    /// Stores chart options by ChartOptionKind. The aggregation child sets its option to true by
    /// its presence alone, without reading a value. Binning and subtotals use dedicated readers,
    /// and statistics come from an attribute of that child.
    /// </summary>
    internal static void Read(ReaderContext context, ChartOptionSet options)
    {
        var reader = context.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076327663)))
        {
            switch (reader.GetLocalName()) // Текущий тег.
            {
                case var @case when @case == StringTable2.Lookup(-2076324241):
                    options.Set(ChartOptionKind.ParentLabelLayout, EnumNameTables.ParseRu(reader.ReadAttribute(string.Empty)));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076324201):
                    options.Set(ChartOptionKind.RegionLabelLayout, EnumNameTables.ParseRiv(reader.ReadAttribute(string.Empty)));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076324768):
                    Read(reader, options);
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076324178):
                    options.Set(ChartOptionKind.Aggregation, true);
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076324132):
                    options.Set(ChartOptionKind.Binning, ReadBinning(reader));
                    break;
                case var case5 when case5 == StringTable2.Lookup(-2076324161):
                    options.Set(ChartOptionKind.Statistics, EnumNameTables.ParseKff(reader.GetAttribute(StringTable2.Lookup(-2076324114), string.Empty)));
                    break;
                case var case6 when case6 == StringTable2.Lookup(-2076324146):
                    options.Set(ChartOptionKind.Subtotals, ReadIndexList(reader));
                    break;
                case var case7 when case7 == StringTable2.Lookup(-2076322431): // ExtLst.
                    options.Set(ChartOptionKind.Extensions, ChartFormatter2.ReadExtensions(context));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads five boolean options from attributes of one element. Options missing from the element
    /// keep whatever the set held before.
    /// </summary>
    private static void Read(ReaderBase2 reader, ChartOptionSet options)
    {
        while (reader.HasAttributes())
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076327678):
                    options.Set(ChartOptionKind.ConnectorLines, reader.ValueBool());
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076327627):
                    options.Set(ChartOptionKind.MeanLine, reader.ValueBool());
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076327642):
                    options.Set(ChartOptionKind.MeanMarker, reader.ValueBool());
                    break;
                case var case3 when case3 == StringTable2.Lookup(-2076327595):
                    options.Set(ChartOptionKind.NonOutliers, reader.ValueBool());
                    break;
                case var case4 when case4 == StringTable2.Lookup(-2076327557):
                    options.Set(ChartOptionKind.Outliers, reader.ValueBool());
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        }
        reader.MoveToElement();
    }

    /// <summary>
    /// Underflow and overflow are written into BoolOrDoubleValue objects already held by the
    /// binning set, so GetProperty must return that type for these keys. After the attributes, the
    /// children give bin size with a fallback of 1 and bin count with a fallback of 6.
    /// </summary>
    private static AxisOptionSet ReadBinning(ReaderBase2 reader)
    {
        var binning = new AxisOptionSet();
        while (reader.HasAttributes())
        {
            switch (reader.GetLocalName())
            {
                case var @case when @case == StringTable2.Lookup(-2076327564):
                    binning.SetProperty(AxisOptionProperty.IntervalClosed, EnumNameTables.ParseNhd(reader.GetValue()));
                    break;
                case var case1 when case1 == StringTable2.Lookup(-2076327521):
                    Read(reader, (BoolOrDoubleValue)binning.GetProperty(AxisOptionProperty.Underflow));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076936613):
                    Read(reader, (BoolOrDoubleValue)binning.GetProperty(AxisOptionProperty.Overflow));
                    break;
                default:
                    SkipAttribute(reader);
                    break;
            }
        }
        reader.MoveToElement();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324132)))
            switch (reader.GetLocalName())
            {
                case var case1 when case1 == StringTable2.Lookup(-2076327537):
                    binning.SetProperty(AxisOptionProperty.BinSize, reader.ReadAttribute(1d));
                    break;
                case var case2 when case2 == StringTable2.Lookup(-2076327495):
                    binning.SetProperty(AxisOptionProperty.BinCount, reader.ReadAttribute(6));
                    break;
                default:
                    SkipElement(reader);
                    break;
            }
        return binning;
    }

    /// <summary>
    /// Gathers the integer value of each matching child in document order, with 0 as the fallback.
    /// Other children are skipped, and an empty container gives an empty list.
    /// </summary>
    private static System.Collections.Generic.List<int> ReadIndexList(ReaderBase2 reader)
    {
        var indexes = new System.Collections.Generic.List<int>();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324146)))
            if (reader.GetLocalName() == StringTable2.Lookup(-2076325552))
                indexes.Add(reader.ReadAttribute(0));
            else
                SkipElement(reader);
        return indexes;
    }
}
