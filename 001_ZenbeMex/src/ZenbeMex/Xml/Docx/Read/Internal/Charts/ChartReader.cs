/*
 * Turns a chart part of an OOXML package into chart model objects. ReadChartShape checks the
 * current drawing element and resolves its relationship id to the related chart part. It wraps the
 * result in a DrawingML shape and fills that shape's ChartPartBuilder. ReadChartSpace walks the
 * part's root children and hands each recognised name to a reader here or in a helper class,
 * skipping the rest; ReadChart, ReadPlotArea, ReadChartGroup and ReadSeriesCollection descend one
 * level at a time through one ReaderContext and its shared XML reader. Element and attribute names
 * come from StringTable2.Lookup, and anything pushed on the context is popped in reverse order
 * before ReadChartShape returns.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

namespace ZenbeMex.Xml.Docx.Read.Internal.Charts
{
    /// <summary>
    /// Reads charts from OOXML.
    /// </summary>
    internal sealed class ChartReader : ReaderBase
    {
        /// <summary>
        /// Private, so the only instances are the ones ReadChartSpace creates. The stored context
        /// lets the instance readers reach the shared XML reader through GetXmlReader.
        /// </summary>
        private ChartReader(ReaderContext context) : base()
        {
            this.context = context;
        }

        /// <summary>
        /// Returns null without opening a part or pushing anything on the context when the current
        /// element's local name does not match or no usable relationship id is found. Otherwise it
        /// opens the related part and pushes a new DML shape as the current node. It reads the
        /// chart space into the shape's builder, then the title and the optional color-style and
        /// style parts, and pops everything before returning the shape.
        /// </summary>
        internal static ZenbeMex.Drawing.Shape ReadChartShape(ReaderContext context)
        {
            // Uses the same looked-up name that ReadChartSpace hands to ReadChart, so the drawing
            // element and the chart element inside the part are matched by one name.
            if (context.GetReader().GetLocalName() != StringTable2.Lookup(-2076794031))
                return null;
            string relationshipId = null;
            // Visits each attribute of the current element and keeps the value of the one with the
            // matching name. If several match, the last one read wins; if none match,
            // relationshipId stays null.
            while (context.GetReader().HasAttributes())
            {
                if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076903949))
                    relationshipId = context.GetReader().GetValue();
            }

            // On rejection the method returns before OpenRelatedPart, so the context stacks are
            // left exactly as the caller had them.
            if (!StringHelper.IsValid(relationshipId))
                return null;

            // Find the relationship part with the charts data.
            DocxReader part = context.OpenRelatedPart(relationshipId);

            // The shape is pushed as the current node before any chart content is read, so every
            // reader called below runs with it on the node stack until PopNode removes it.
            ZenbeMex.Drawing.Shape floatingShape =
                new ZenbeMex.Drawing.Shape(context.GetDocument(), ZenbeMex.Drawing.ShapeMarkupLanguage.Dml);
            context.PushNode(floatingShape);

            // The builder's flag is true only when the opened part's namespace equals the
            // non-strict DrawingMLChartEx namespace. ReadChart and ReadPlotArea make the same
            // comparison on the elements they read.
            ChartPartBuilder chartSpacePart = new ChartPartBuilder(
                part.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false));
            floatingShape.SetChartPart(chartSpacePart);

            // The chart space is read first, and ChartTitleReader.Read then works on the same
            // context afterwards. Its result is stored through the builder's Set overload for that
            // type.
            ReadChartContent(context, chartSpacePart);

            chartSpacePart.Set(ChartTitleReader.Read(context));

            // The package's strict flag only feeds the two style-part namespace lookups below.
            // Every chart-extension comparison in this file passes false.
            bool isStrict = context.GetPackage().IsStrict();
            // PopPart runs only inside the non-null branch, so a null result from PushRelatedPart
            // is treated as nothing pushed. Otherwise the pushed part's root is parsed and the
            // part is popped straight away.
            if (context.PushRelatedPart(part.GetSourceDocument(), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartColorStyle, isStrict)) != null)
            {
                chartSpacePart.Set(DescriptorParser.ParseRoot(context));
                context.PopPart();
            }

            // Applies the same push, read and pop pattern to the chart style part, read through
            // ChartStyleReader into another Set overload.
            if (context.PushRelatedPart(part.GetSourceDocument(), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartStyle, isStrict)) != null)
            {
                chartSpacePart.Set(ChartStyleReader.Read(context));
                context.PopPart();
            }

            // Undoes the pushes in reverse order: the shape node first, then the part that was
            // current while the chart space was read.
            context.PopNode(NodeType.Shape);
            context.PopPart();

            return floatingShape;
        }

        /// <summary>
        /// Entry point for callers that already hold a builder; it only delegates. The reader must
        /// be positioned on the chart part's root element, because ReadChartSpace walks that
        /// element's children.
        /// </summary>
        internal static void ReadChartContent(ReaderContext context, ChartPartBuilder builder)
        {
            ReadChartSpace(context, builder);
        }

        /// <summary>
        /// Reads the root element of the chart part and its children.
        /// </summary>
        private static void ReadChartSpace(ReaderContext context, ChartPartBuilder builder)
        {
            ReaderBase2 xmlReader = context.GetReader();
            // One ChartReader is made per chart space so the instance methods ReadChart and
            // ReadGroupingOptions share this context. The static helpers take the context as an
            // argument instead.
            ChartReader reader = new ChartReader(context);

            // MoveToNextChild is bounded by the root's looked-up name and steps through its
            // children in turn. Each branch must consume its child so that the next iteration
            // starts on the following sibling.
            while (xmlReader.MoveToNextChild(StringTable2.Lookup(-2076327843)))
            {
                string name = xmlReader.GetLocalName();
                // Several names map to overloads of Set or SetValue that are told apart only by
                // the type read. Flags use ReadFlag with different defaults, false for one name
                // and true for another. Unknown names go to SkipElement, while one recognised name
                // is consumed with IgnoreElement and stored nowhere.
                if (name == StringTable2.Lookup(-2076794031))
                    builder.Set(reader.ReadChart());
                else if (name == StringTable2.Lookup(-2076327510))
                    builder.Set(xmlReader.ReadFlag(false));
                else if (name == StringTable2.Lookup(-2076327461))
                    ReadExternalData(builder, context);
                else if (name == StringTable2.Lookup(-2076327480))
                    builder.SetValue(xmlReader.ReadAttribute(string.Empty));
                else if (name == StringTable2.Lookup(-2076325796))
                    builder.Set(ChartXmlReader.ReadObject(context));
                else if (name == StringTable2.Lookup(-2076325839))
                    builder.Set(ChartXmlReader.ReadElement(xmlReader));
                else if (name == StringTable2.Lookup(-2076327436))
                    builder.SetValue(xmlReader.ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076322396))
                    ChartXmlReader.ReadElement(context, builder.GetFormat());
                else if (name == StringTable2.Lookup(-2076937115))
                    builder.Set(xmlReader.ReadAttribute(0));
                else if (name == StringTable2.Lookup(-2076322351))
                    ChartXmlReader.ReadElement(context, builder.GetTextFormat());
                else if (name == StringTable2.Lookup(-2076327483))
                {
                    // The relationship id is passed on exactly as read, so it is an empty string
                    // when the attribute is absent. No validity check is made before
                    // ShapeParser.ParseShape.
                    string relationshipId = xmlReader.GetAttribute(StringTable2.Lookup(-2076903949), string.Empty);
                    ShapeParser.ParseShape(context, relationshipId);
                }
                else if (name == StringTable2.Lookup(-2076324063))
                    reader.ReadGroupingOptions(builder);
                else if (name == StringTable2.Lookup(-2076327905))
                    builder.Set(ReadColorMapping(context));
                else if (name == StringTable2.Lookup(-2076322431))
                    builder.TabStops(ChartFormatter2.ReadExtensions(context));
                else if (name == StringTable2.Lookup(-2076327873))
                    ReaderBase.IgnoreElement(xmlReader);
                else if (name == StringTable2.Lookup(-2076327921))
                    ReadUserShapes(builder, context);
                else if (name == StringTable2.Lookup(-2076327901))
                    ReadTextPropertiesList(builder.GetTextPropertiesList(), context);
                else
                    ReaderBase.SkipElement(xmlReader);
            }
        }

        /// <summary>
        /// MoveToElement returns the reader to the element itself before its children are walked.
        /// This method shares ReadExternalData with ReadChartSpace, so both levels write into the
        /// same builder.
        /// </summary>
        private static void ReadUserShapes(ChartPartBuilder builder, ReaderContext context)
        {
            ReaderBase2 xmlReader = context.GetReader();

            xmlReader.MoveToElement();
            // Each matching child becomes one anchor entry through ReadAnchors. Extensions found
            // here are stored on the user-shapes object, not on the builder.
            while (xmlReader.MoveToNextChild(StringTable2.Lookup(-2076327921)))
            {
                string name = xmlReader.GetLocalName();
                if (name == StringTable2.Lookup(-2076327461))
                    ReadExternalData(builder, context);
                else if (name == StringTable2.Lookup(-2076845571))
                    ReadAnchors(builder, context);
                else if (name == StringTable2.Lookup(-2076322431))
                    builder.GetUserShapes().TabStops(ChartFormatter2.ReadExtensions(context));
                else
                    ReaderBase.SkipElement(xmlReader);
            }
        }

        /// <summary>
        /// Appends one ChartTextProperties per matching child, in document order, to the list the
        /// builder owns. The list is not cleared first, so entries from an earlier call stay ahead
        /// of new ones, and children with other names are skipped.
        /// </summary>
        private static void ReadTextPropertiesList(IList<ChartTextProperties> list, ReaderContext context)
        {
            ReaderBase2 xmlReader = context.GetReader();

            xmlReader.MoveToElement();
            while (xmlReader.MoveToNextChild(StringTable2.Lookup(-2076327901)))
            {
                if (xmlReader.GetLocalName() == StringTable2.Lookup(-2076324301))
                    list.Add(ChartXmlReader.ReadTextProperties(context));
                else
                    ReaderBase.SkipElement(xmlReader);
            }
        }

        /// <summary>
        /// Reads the color mapping attributes of the current element.
        /// </summary>
        private static TextProperties ReadColorMapping(ReaderContext context)
        {
            // Up to twelve known attribute names are each copied as a raw string into one slot,
            // TextValue1 through TextValue12. Attributes with other names are passed over, and a
            // slot with no matching attribute keeps what a new TextProperties holds.
            ReaderBase2 xmlReader = context.GetReader();
            TextProperties colorMapping = new TextProperties();
            while (xmlReader.HasAttributes())
            {
                string name = xmlReader.GetLocalName();
                if (name == StringTable2.Lookup(-2076799516)) colorMapping.TextValue1 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799879)) colorMapping.TextValue2 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799982)) colorMapping.TextValue3 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799881)) colorMapping.TextValue4 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799568)) colorMapping.TextValue5 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799582)) colorMapping.TextValue6 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799524)) colorMapping.TextValue7 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799538)) colorMapping.TextValue8 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799496)) colorMapping.TextValue9 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799510)) colorMapping.TextValue10 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799955)) colorMapping.TextValue11 = xmlReader.GetValue();
                else if (name == StringTable2.Lookup(-2076799940)) colorMapping.TextValue12 = xmlReader.GetValue();
            }

            // After the attributes, each child element is consumed with IgnoreElement, so nothing
            // inside the element contributes to the returned object.
            xmlReader.MoveToElement();
            while (xmlReader.MoveToNextChild(StringTable2.Lookup(-2076327905)))
                ReaderBase.IgnoreElement(xmlReader);

            return colorMapping;
        }

        /// <summary>
        /// Embedded data is tried first. Only when the builder then reports no embedded data is
        /// ReadLinkedData tried with the same id. An unusable id makes the method return at once,
        /// leaving the auto-update setting and this element's children untouched.
        /// </summary>
        private static void ReadExternalData(ChartPartBuilder builder, ReaderContext context)
        {
            ReaderBase2 xmlReader = context.GetReader();

            string relationshipId = xmlReader.GetAttribute(StringTable2.Lookup(-2076903949), string.Empty);
            if (!StringHelper.IsValid(relationshipId))
                return;

            builder.Set(context.ReadEmbeddedData(relationshipId));
            if (builder.GetEmbeddedData() == null)
                builder.Set(context.ReadLinkedData(relationshipId));

            // Auto-update is first taken from an attribute, true when absent, and then from a
            // child whose name matches that attribute's. The child is read later and wins: an
            // attribute of false with a child of true ends as true.
            builder.SetAutoUpdate(xmlReader.GetAttributeBool(StringTable2.Lookup(-2076327860), true));

            xmlReader.MoveToElement();
            while (xmlReader.MoveToNextChild(StringTable2.Lookup(-2076327461)))
            {
                if (xmlReader.GetLocalName() == StringTable2.Lookup(-2076327860))
                    builder.SetAutoUpdate(xmlReader.ReadFlag(true));
                else
                    ReaderBase.SkipElement(xmlReader);
            }
        }

        /// <summary>
        /// Builds one ChartAxisCrossing per call and adds it to the user shapes after the loop,
        /// even when it holds no tables. Its children are read in order and unknown ones skipped.
        /// </summary>
        private static void ReadAnchors(ChartPartBuilder builder, ReaderContext context)
        {
            ReaderBase2 xmlReader = context.GetReader();

            ChartAxisCrossing clrMap = new ChartAxisCrossing();
            // This is the attribute name read elsewhere in this file as a relationship id string.
            // Here GetAttributeInt reads it as an integer, with -1 when absent.
            clrMap.SetIndex(xmlReader.GetAttributeInt(StringTable2.Lookup(-2076903949), -1));

            while (xmlReader.MoveToNextChild(StringTable2.Lookup(-2076845571)))
            {
                string xmlName = xmlReader.GetLocalName();
                if (xmlName == StringTable2.Lookup(-2076325173) || xmlName == StringTable2.Lookup(-2076325143))
                {
                    // Either of two child names produces a TableCache wrapping a table read by
                    // ChartXmlReader.ReadTable. Entries are added in document order.
                    TableCache anchor = new TableCache();
                    anchor.SetTable(ChartXmlReader.ReadTable(context));
                    clrMap.GetAnchors().Add(anchor);
                }
                else if (xmlName == StringTable2.Lookup(-2076322431))
                    clrMap.TabStops(ChartFormatter2.ReadExtensions(context));
                else
                    ReaderBase.SkipElement(xmlReader);
            }

            builder.GetUserShapes().AddAnchor(clrMap);
        }

        /// <summary>
        /// Handles two nested children that each may hold an integer child under one shared
        /// looked-up name, read with 0 as default. The value under the first goes to builder.Set,
        /// the same overload ReadChartSpace uses for that name at root level, and the value under
        /// the second goes to builder.SetValue. Other grandchildren are consumed with IgnoreElement
        /// and other children with SkipElement.
        /// </summary>
        private void ReadGroupingOptions(ChartPartBuilder builder)
        {
            while (this.GetXmlReader().MoveToNextChild(StringTable2.Lookup(-2076324063)))
            {
                string xmlName = this.GetXmlReader().GetLocalName();
                if (xmlName == StringTable2.Lookup(-2076324027))
                {
                    while (this.GetXmlReader().MoveToNextChild(StringTable2.Lookup(-2076324027)))
                    {
                        if (this.GetXmlReader().GetLocalName() == StringTable2.Lookup(-2076937115))
                            builder.Set(this.GetXmlReader().ReadAttribute(0));
                        else
                            ReaderBase.IgnoreElement(this.GetXmlReader());
                    }
                }
                else if (xmlName == StringTable2.Lookup(-2076324022))
                {
                    while (this.GetXmlReader().MoveToNextChild(StringTable2.Lookup(-2076324022)))
                    {
                        if (this.GetXmlReader().GetLocalName() == StringTable2.Lookup(-2076937115))
                            builder.SetValue(this.GetXmlReader().ReadAttribute(0));
                        else
                            ReaderBase.IgnoreElement(this.GetXmlReader());
                    }
                }
                else
                    ReaderBase.SkipElement(this.GetXmlReader());
            }
        }

        private ChartContext2 ReadChart()
        {
            ChartContext2 chart = new ChartContext2();
            // The namespace test runs before the loop, while the reader is still on the chart
            // element; MoveToNextChild afterwards moves it onto the children.
            bool isExtendedChart = this.GetXmlReader().GetNamespaceUri() ==
                NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false);

            while (this.GetXmlReader().MoveToNextChild(StringTable2.Lookup(-2076794031)))
            {
                string name = this.GetXmlReader().GetLocalName();
                // Each recognised child feeds one of ChartContext2's overloaded Set, SetOption or
                // SetValue methods, chosen by the type read. Flags default to true, and one string
                // value is converted with EnumNameTables.ParseGhp.
                if (name == StringTable2.Lookup(-2076327821))
                    chart.Set(this.GetXmlReader().ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076327836))
                    chart.SetOption(this.GetXmlReader().ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076327795))
                    chart.Set(ChartXmlReader.ReadItem(context));
                else if (name == StringTable2.Lookup(-2076327746))
                    chart.Set(this.ReadPlotArea(chart));
                else if (name == StringTable2.Lookup(-2076327761))
                    chart.SetOption(ChartXmlReader.ReadItem(context));
                else if (name == StringTable2.Lookup(-2076327731))
                    chart.SetValue(ChartXmlReader.ReadItem(context));
                else if (name == StringTable2.Lookup(-2076873805))
                    chart.SetTextProperties(ChartXmlReader.ReadElement(chart, context));
                else if (name == StringTable2.Lookup(-2076325595))
                    chart.Set(ChartXmlReader.ReadElement(context, chart));
                else if (name == StringTable2.Lookup(-2076325427))
                    chart.Set(ChartXmlReader.ReadData(context));
                else if (name == StringTable2.Lookup(-2076322431))
                    chart.TabStops(ChartFormatter2.ReadExtensions(context));
                else if (name == StringTable2.Lookup(-2076327720))
                    chart.Set(EnumNameTables.ParseGhp(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076325505))
                    chart.Set(ChartXmlReader.ReadFormat(context));
                else if (name == StringTable2.Lookup(-2076327687))
                    chart.SetValue(this.GetXmlReader().ReadFlag(true));
                else
                    ReaderBase.SkipElement(this.GetXmlReader());
            }

            // An extension chart whose GetTextProperties is still null after the loop gets
            // chart.Set(true). A chart outside that namespace, or one whose text properties were
            // set, keeps what was read.
            if (isExtendedChart && chart.GetTextProperties() == null)
                chart.Set(true);

            return chart;
        }

        private ChartGroup ReadPlotArea(ChartContext2 chart)
        {
            // The plot area is tied to the chart passed in before any child is read.
            ChartGroup plotArea = new ChartGroup(chart);

            // In the chart-extension namespace a ChartExModel is added as a group before any child
            // is read. Groups read from children are then added after it.
            if (this.GetXmlReader().GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
            {
                ChartExModel chartEx = new ChartExModel();
                chartEx.SetDocument(context.GetDocument());
                plotArea.AddGroup(chartEx);
            }

            while (this.GetXmlReader().MoveToNextChild(StringTable2.Lookup(-2076327746)))
            {
                string xmlName = this.GetXmlReader().GetLocalName();
                // Matches sixteen names, the same set GetOpaqueKind maps, so ReadChartGroup never
                // reaches that method's throw from here. Groups are added in document order.
                if (xmlName == StringTable2.Lookup(-2076326920)
                    || xmlName == StringTable2.Lookup(-2076327697)
                    || xmlName == StringTable2.Lookup(-2076327137)
                    || xmlName == StringTable2.Lookup(-2076327153)
                    || xmlName == StringTable2.Lookup(-2076327107)
                    || xmlName == StringTable2.Lookup(-2076327133)
                    || xmlName == StringTable2.Lookup(-2076327087)
                    || xmlName == StringTable2.Lookup(-2076327104)
                    || xmlName == StringTable2.Lookup(-2076327049)
                    || xmlName == StringTable2.Lookup(-2076327066)
                    || xmlName == StringTable2.Lookup(-2076327019)
                    || xmlName == StringTable2.Lookup(-2076327036)
                    || xmlName == StringTable2.Lookup(-2076326999)
                    || xmlName == StringTable2.Lookup(-2076326946)
                    || xmlName == StringTable2.Lookup(-2076326961)
                    || xmlName == StringTable2.Lookup(-2076326932))
                    plotArea.AddGroup(this.ReadChartGroup(context.GetDocument()));
                else if (xmlName == StringTable2.Lookup(-2076321799)
                    || xmlName == StringTable2.Lookup(-2076321839)
                    || xmlName == StringTable2.Lookup(-2076321843)
                    || xmlName == StringTable2.Lookup(-2076322372))
                    plotArea.AddAxis(ChartAxisReader.ReadChartAxis(context, plotArea.GetFirstGroup(), false));
                else if (xmlName == StringTable2.Lookup(-2076982264))
                    plotArea.SetDataTable(ChartXmlReader.ReadOptions(context));
                else if (xmlName == StringTable2.Lookup(-2076325116))
                    plotArea.SetLayout(ChartXmlReader.ReadElement(context, plotArea));
                else if (xmlName == StringTable2.Lookup(-2076322396))
                    ChartXmlReader.ReadElement(context, plotArea.GetFormatting());
                else if (xmlName == StringTable2.Lookup(-2076327401))
                    this.ReadSeriesCollection(plotArea);
                else if (xmlName == StringTable2.Lookup(-2076321803))
                    plotArea.AddAxis(ChartAxisReader.ReadChartAxis(context, plotArea.GetFirstGroup(), true));
                else if (xmlName == StringTable2.Lookup(-2076322431))
                    plotArea.SetBindings(ChartFormatter2.ReadExtensions(context));
                else
                    ReaderBase.SkipElement(this.GetXmlReader());
            }

            // An axis read before any group was added may have no group. After the loop every such
            // axis is given GetFirstGroup, and NormalizeAxes runs only once all axes and groups
            // are present.
            foreach (ChartAxis axis in plotArea.GetAxes())
            {
                if (axis.GetGroup() == null)
                    axis.SetGroup(plotArea.GetFirstGroup());
            }

            plotArea.NormalizeAxes();

            return plotArea;
        }

        private void ReadSeriesCollection(ChartGroup plotArea)
        {
            // Series are appended to the group GetFirstGroup returns at the moment this element is
            // reached.
            ChartContext group = plotArea.GetFirstGroup();
            // The map is shared by every ReadSeries call in this element, so each series can
            // record the index of another series in the collection.
            SeriesIndexMap<ChartSeries> seriesIndexes = new SeriesIndexMap<ChartSeries>();
            while (this.GetXmlReader().MoveToNextChild(StringTable2.Lookup(-2076327401)))
            {
                string xmlName = this.GetXmlReader().GetLocalName();
                if (xmlName == StringTable2.Lookup(-2076327366))
                    plotArea.SetShapeFormat(ChartXmlReader.ReadItem(context));
                else if (xmlName == StringTable2.Lookup(-2076327384))
                    group.GetSeries().Add(ChartSeriesReader.ReadSeries(context, group, seriesIndexes));
                else if (xmlName == StringTable2.Lookup(-2076322431))
                    plotArea.SetBindings(ChartFormatter2.ReadExtensions(context));
                else
                    ReaderBase.SkipElement(this.GetXmlReader());
            }

            // Linking waits until all series are read, so a recorded index may point at a series
            // that appears later in the document.
            LinkSeries(group.GetSeries(), seriesIndexes);
        }

        /// <summary>
        /// For each series recorded in the map, its stored index selects the linked series from the
        /// collection. For example, a first series recorded with index 2 is linked to the third
        /// series read. Series absent from the map are left untouched.
        /// </summary>
        private static void LinkSeries(ChartValueSource seriesCollection, SeriesIndexMap<ChartSeries> seriesIndexes)
        {
            foreach (ChartSeries series in seriesIndexes.GetKeys())
            {
                int index = seriesIndexes[series];
                series.SetLinkedSeries(seriesCollection[index]);
            }
        }

        private ChartContext ReadChartGroup(ZenbeMex.DocumentBase document)
        {
            // The element's local name is captured before the loop. It chooses the concrete group
            // through GetOpaqueKind and bounds MoveToNextChild.
            string elementName = this.GetXmlReader().GetLocalName();
            // ElementFactory2 builds the group for the kind, and the document is set before any
            // child is read into it.
            ChartContext group = ElementFactory2.CreateElement(GetOpaqueKind(elementName));
            group.SetDocument(document);

            while (this.GetXmlReader().MoveToNextChild(elementName))
            {
                string name = this.GetXmlReader().GetLocalName();
                // Integer and double values use fixed defaults when the attribute is absent: 150
                // for GapDepth and GapWidth, 100 for BubbleScale, 10 for HoleSize, 75 for
                // SecondPieSize, and 0 for Overlap, FirstSliceAngle and SplitPosition. Several
                // enum results are stored through a SetAttr overload that takes no AttributeKind.
                if (name == StringTable2.Lookup(-2076322385))
                    group.AddAxisId(this.GetXmlReader().ReadAttribute(0));
                else if (name == StringTable2.Lookup(-2076327333))
                    group.GetProperties().SetAttr(AttributeKind.DataLabels, ChartXmlReader.ReadElement(context, group, (ChartSeries)null));
                else if (name == StringTable2.Lookup(-2076327337))
                {
                    // The flag is set to true first, and ReadFormat then fills the AttributeValue
                    // that GetAttr returns for the lines kind instead of a new object.
                    group.GetProperties().SetAttr(AttributeKind.HasDropLines, true);
                    ChartXmlReader.ReadFormat(context, (AttributeValue)group.GetProperties().GetAttr(AttributeKind.DropLines));
                }
                else if (name == StringTable2.Lookup(-2076327273))
                {
                    // Series read here get no index map, so LinkSeries never sees them. A series
                    // with a GetValueCount of 0 is dropped rather than added.
                    ChartSeries series = ChartSeriesReader.ReadSeries(context, group, null);
                    if (series.GetValueCount() > 0)
                        group.GetSeries().Add(series);
                }
                else if (name == StringTable2.Lookup(-2076327283))
                    group.GetProperties().SetAttr(AttributeKind.VaryColors, this.GetXmlReader().ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076327214))
                    group.GetProperties().SetAttr(EnumNameTables.ParseEp(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076327229))
                    group.GetProperties().SetAttr(AttributeKind.GapDepth, this.GetXmlReader().ReadAttribute(150));
                else if (name == StringTable2.Lookup(-2076326641))
                    group.GetProperties().SetAttr(AttributeKind.BarDirection, EnumNameTables.ParseRfo(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076325773))
                    group.GetProperties().SetAttr(AttributeKind.GapWidth, this.GetXmlReader().ReadAttribute(150));
                else if (name == StringTable2.Lookup(-2076760236))
                    group.GetProperties().SetAttr(AttributeKind.Shape, EnumNameTables.ParseUth(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076326598))
                    group.GetProperties().SetAttr(AttributeKind.Overlap, this.GetXmlReader().ReadAttribute(0));
                else if (name == StringTable2.Lookup(-2076327172))
                {
                    // Series lines follow the same pattern as drop lines: flag set, then the
                    // format read into the existing AttributeValue.
                    group.GetProperties().SetAttr(AttributeKind.HasSeriesLines, true);
                    ChartXmlReader.ReadFormat(context, (AttributeValue)group.GetProperties().GetAttr(AttributeKind.SeriesLines));
                }
                else if (name == StringTable2.Lookup(-2076326604))
                    group.GetProperties().SetAttr(AttributeKind.BubbleScale, this.GetXmlReader().ReadAttribute(100));
                else if (name == StringTable2.Lookup(-2076326566))
                    group.GetProperties().SetAttr(AttributeKind.ShowNegativeBubbles, this.GetXmlReader().ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076326579))
                    group.GetProperties().SetAttr(AttributeKind.SizeRepresents, EnumNameTables.ParseGld(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076326544))
                    group.GetProperties().SetAttr(AttributeKind.FirstSliceAngle, this.GetXmlReader().ReadAttribute(0));
                else if (name == StringTable2.Lookup(-2076327187))
                    group.GetProperties().SetAttr(AttributeKind.HoleSize, this.GetXmlReader().ReadAttribute(10));
                else if (name == StringTable2.Lookup(-2076327236))
                {
                    // High-low lines follow the same flag-then-format pattern.
                    group.GetProperties().SetAttr(AttributeKind.HasHighLowLines, true);
                    ChartXmlReader.ReadFormat(context, (AttributeValue)group.GetProperties().GetAttr(AttributeKind.HighLowLines));
                }
                else if (name == StringTable2.Lookup(-2076323651))
                    group.GetProperties().SetAttr(AttributeKind.Marker, this.GetXmlReader().ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076323617))
                    group.GetProperties().SetAttr(AttributeKind.Smooth, this.GetXmlReader().ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076325729))
                {
                    // Unlike the line kinds, a fresh ChartAreaFormat is filled and then stored,
                    // replacing whatever the UpDownBars attribute held.
                    ChartAreaFormat upDownBars = new ChartAreaFormat();
                    ChartXmlReader.ReadElement(context, upDownBars);
                    group.GetProperties().SetAttr(AttributeKind.UpDownBars, upDownBars);
                }
                else if (name == StringTable2.Lookup(-2076325700))
                    group.GetProperties().SetAttr(AttributeKind.CustomSplit, ChartXmlReader.ReadFormat(this.GetXmlReader()));
                else if (name == StringTable2.Lookup(-2076327353))
                    group.GetProperties().SetAttr(EnumNameTables.ParseQwl(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076326556))
                    group.GetProperties().SetAttr(AttributeKind.SecondPieSize, this.GetXmlReader().ReadAttribute(75));
                else if (name == StringTable2.Lookup(-2076326626))
                    group.GetProperties().SetAttr(AttributeKind.SplitPosition, this.GetXmlReader().ReadAttribute(0d));
                else if (name == StringTable2.Lookup(-2076327305))
                    group.GetProperties().SetAttr(AttributeKind.SplitType, EnumNameTables.ParseJwy(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076327261))
                    group.GetProperties().SetAttr(AttributeKind.RadarStyle, EnumNameTables.ParseDez(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076326520))
                    group.GetProperties().SetAttr(AttributeKind.ScatterStyle, EnumNameTables.ParseUwk(this.GetXmlReader().ReadAttribute(string.Empty)));
                else if (name == StringTable2.Lookup(-2076325666))
                    ChartXmlReader.ReadElement(context, (ItemTable)group.GetProperties().GetAttr(AttributeKind.BandFormats));
                else if (name == StringTable2.Lookup(-2076327321))
                    group.GetProperties().SetAttr(AttributeKind.Wireframe, this.GetXmlReader().ReadFlag(true));
                else if (name == StringTable2.Lookup(-2076322431))
                    group.GetProperties().SetAttr(AttributeKind.Extensions, ChartFormatter2.ReadExtensions(context));
                else
                    ReaderBase.SkipElement(this.GetXmlReader());
            }

            // Only the first series is checked. A BubbleSeriesOptions group whose series [0] has
            // Bubble3D set becomes 3D, while one with no series, or a first series without it,
            // keeps its default.
            if (group is BubbleSeriesOptions && group.GetSeries().GetCount() > 0 && group.GetSeries()[0].Bubble3D)
                ((BubbleSeriesOptions)group).Is3D(true);

            return group;
        }

        /// <summary>
        /// Maps sixteen element names to OpaqueKind values. Any other name throws ArgumentException
        /// with a looked-up message.
        /// </summary>
        private static OpaqueKind GetOpaqueKind(string xmlName)
        {
            if (xmlName == StringTable2.Lookup(-2076327697)) return OpaqueKind.Area;
            if (xmlName == StringTable2.Lookup(-2076327153)) return OpaqueKind.Area3D;
            if (xmlName == StringTable2.Lookup(-2076327137)) return OpaqueKind.Line;
            if (xmlName == StringTable2.Lookup(-2076327107)) return OpaqueKind.Line3D;
            if (xmlName == StringTable2.Lookup(-2076327087)) return OpaqueKind.Stock;
            if (xmlName == StringTable2.Lookup(-2076327104)) return OpaqueKind.Radar;
            if (xmlName == StringTable2.Lookup(-2076327036)) return OpaqueKind.Scatter;
            if (xmlName == StringTable2.Lookup(-2076326946)) return OpaqueKind.Pie;
            if (xmlName == StringTable2.Lookup(-2076327049)) return OpaqueKind.Pie3D;
            if (xmlName == StringTable2.Lookup(-2076326920)) return OpaqueKind.Doughnut;
            if (xmlName == StringTable2.Lookup(-2076326961)) return OpaqueKind.Bar;
            if (xmlName == StringTable2.Lookup(-2076327066)) return OpaqueKind.Bar3D;
            if (xmlName == StringTable2.Lookup(-2076327019)) return OpaqueKind.OfPie;
            if (xmlName == StringTable2.Lookup(-2076326999)) return OpaqueKind.Surface;
            if (xmlName == StringTable2.Lookup(-2076326932)) return OpaqueKind.Surface3D;
            if (xmlName == StringTable2.Lookup(-2076327133)) return OpaqueKind.Bubble;
            // Reached only for names outside the sixteen, which ReadPlotArea never routes to
            // ReadChartGroup.
            throw new ArgumentException(StringTable2.Lookup(-2076793971));
        }

        /// <summary>
        /// Fetches the reader from the context on every call rather than storing it, so the
        /// instance always uses the context's current reader.
        /// </summary>
        private ReaderBase2 GetXmlReader() { return context.GetReader(); }

        /// <summary>
        /// Set once by the private constructor and shared by all instance readers of one chart
        /// space.
        /// </summary>
        private readonly ReaderContext context;
    }
}
