/*
 * Turns the chart parts of a DrawingML document into chart model objects (legends, titles, axes,
 * series caches, data labels, error bars, trendlines and layout settings) by walking a
 * forward-only XML reader. Every method takes the shared reader from a FieldNode3 or a
 * WordsFieldReader positioned on the element it handles. Each method reads attributes first when
 * it needs them, then loops over child elements with MoveToNextChild until its own element has no
 * more children. Known children are dispatched by local name to setters or to deeper readers, and
 * anything else is handed to a warning helper. Many readers branch on the DrawingMLChartEx
 * namespace, where values arrive as attributes rather than child elements.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Holds only static readers, so it keeps no state between calls. All position state lives in the
/// reader passed in, so the call order is fixed by the document order of the elements being read.
/// </summary>
internal sealed class ChartXmlReader : DrawingMlHelper
{
	/// <summary>
	/// Private so the class cannot be instantiated; callers use the static readers directly.
	/// </summary>
	private ChartXmlReader()
	{
	}
	/// <summary>
	/// Fills a ThreeDFormat from a text-properties element. The loop name passed to MoveToNextChild
	/// must match the element the reader currently sits on, or the loop stops at the wrong end tag.
	/// Children are copied into the format as raw element content through ElementCopier rather than
	/// parsed field by field.
	/// </summary>
	internal static void ReadSeriesText(FieldNode3 node, ThreeDFormat format)
	{
		while (node.Reader().MoveToNextChild(StringTable.Get(1247603437)))
		{
			string name = node.Reader().LocalName();
			if (name == StringTable.Get(1247602806))
			{
				// A fresh TextBodyProperties is installed before copying, so if the body element
				// repeats, only the last one survives. The node's CompatibilityFixer is passed
				// along for this copy only.
				format.SetBodyProperties(new TextBodyProperties());
				ElementCopier.Copy(node, format.GetBodyProperties(), node.GetFixer());
				continue;
			}
			if (name == StringTable.Get(1247602785))
			{
				// List style is copied into the object the format already owns, not a new one, so
				// repeated elements add to the same target.
				ElementCopier.Copy(node, format.GetListStyle());
				continue;
			}
			if (name == StringTable.Get(1247024177))
			{
				ElementCopier.Copy(format.GetParagraphs(), node);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(node.Reader());
		}
	}
	/// <summary>
	/// Reads a shape-properties element into a TextFormat by adding one part per recognised child.
	/// Several callers (legend, data table, markers, trendlines, error bars, data labels) reuse it,
	/// so a change here affects every shape format in the chart.
	/// </summary>
	internal static void ReadChartProperties(FieldNode3 node, TextFormat format)
	{
		// The fixer is looked up once and shared by both 3D readers below.
		CompatibilityFixer fixer = node.GetFixer();
		while (node.Reader().MoveToNextChild(StringTable.Get(1247603440)))
		{
			string name = node.Reader().LocalName();
			// Six different child names are treated the same way: each is parsed by NameReader and
			// appended to the format, so their relative order in the document is kept.
			if (name == StringTable.Get(1247602770) || name == StringTable.Get(1247602755) || name == StringTable.Get(1247602748) || name == StringTable.Get(1247602733) || name == StringTable.Get(1247602697) || name == StringTable.Get(1247602692))
			{
				format.Add(NameReader.Read(node));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				format.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			if (name == StringTable.Get(1247604692))
			{
				format.Add(LineReader.Read(node));
				continue;
			}
			if (name == StringTable.Get(1247604724))
			{
				// The two section branches differ only in the last flag given to ParseSection:
				// false for this element and true for the next.
				format.Add(SectionParser.ParseSection(node, false, false));
				continue;
			}
			if (name == StringTable.Get(1247604708))
			{
				format.Add(SectionParser.ParseSection(node, false, true));
				continue;
			}
			if (name == StringTable.Get(1247602719))
			{
				format.Add(ThreeDReader.ReadScene(node, fixer));
				continue;
			}
			if (name == StringTable.Get(1247604675))
			{
				format.Add(ThreeDReader.ReadShape(node, fixer));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(node.Reader());
		}
	}
	/// <summary>
	/// Reads a wrapper whose children are shape-property elements, taking the wrapper's own name
	/// from the reader so one method serves any wrapper. Every matching child is read into the same
	/// format, so two property elements accumulate their parts in one TextFormat instead of
	/// replacing it.
	/// </summary>
	internal static void ReadChartPropertiesList(FieldNode3 node, TextFormat format)
	{
		string elementName = node.Reader().LocalName();
		while (node.Reader().MoveToNextChild(elementName))
		{
			if (node.Reader().LocalName() == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, format);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(node.Reader());
		}
	}
	/// <summary>
	/// Builds a ChartLegend from attributes and then children. The legend is enabled as soon as its
	/// element is present, whatever the children say.
	/// </summary>
	internal static ChartLegend ReadLegend(FieldNode3 node, ChartSettings settings)
	{
		string name;
		WordsFieldReader reader = node.Reader();
		ChartLegend legend = new ChartLegend(settings);
		legend.SetEnabled(true);
		// In the ChartEx namespace the position starts at Right before any attribute is read. A
		// position attribute that follows can still override this default.
		if (reader.NamespaceUri() == Namespaces.GetUri(NamespaceKind.DrawingMLChartEx, false))
		{
			legend.SetPosition(LegendPlacement.Right);
		}
		// Attribute pass: position falls back to Right when ParsePosition cannot map the text.
		// Overlay is read from the current attribute's value.
		while (reader.MoveToNextAttribute())
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247158299))
			{
				legend.SetPosition(ValueParser2.ParsePosition(reader.AttributeValue(), LegendPlacement.Right));
				continue;
			}
			if (name == StringTable.Get(1247604661))
			{
				legend.SetAlignment(ValueParser2.ParseAlignment(reader.AttributeValue()));
				continue;
			}
			if (name == StringTable.Get(1247604641))
			{
				legend.Overlay = reader.ReadBoolFromCurrent();
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		// Called after the attribute loop so the child loop that follows starts from the legend
		// element rather than from its last attribute.
		reader.MoveToElement();
		while (reader.MoveToNextChild(StringTable.Get(1247604593)))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1246944179))
			{
				legend.SetLayout(ReadManualLayout(node));
				continue;
			}
			if (name == StringTable.Get(1247604627))
			{
				legend.AddEntry(ReadLegendEntry(node));
				continue;
			}
			if (name == StringTable.Get(1247604609))
			{
				// The child form of the position uses an empty-string default, unlike the
				// attribute form, which passes an explicit Right fallback to the parser.
				legend.SetPosition(ValueParser2.ParseLegendPosition(reader.ReadString(string.Empty)));
				continue;
			}
			if (name == StringTable.Get(1247604641))
			{
				// Overlay can be set twice, once by the attribute pass and once by this child.
				// Whichever is read last wins, and here that is the child.
				legend.Overlay = reader.ReadBoolOrDefault(true);
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, legend.GetShapeFormat());
				continue;
			}
			if (name == StringTable.Get(1247603437))
			{
				ReadSeriesText(node, legend.GetTextProperties());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				((ShapeElement)legend).SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return legend;
	}
	/// <summary>
	/// Reads one legend entry. Index defaults to 0 when its value is missing, and a hidden flag
	/// whose value is missing is read with a default of true.
	/// </summary>
	private static ChartLegendEntry ReadLegendEntry(FieldNode3 node)
	{
		ChartLegendEntry entry = new ChartLegendEntry();
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247604627)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247603302))
			{
				entry.IsHidden = reader.ReadBoolOrDefault(true);
				continue;
			}
			if (name == StringTable.Get(1247604588))
			{
				entry.SetIndex(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247603437))
			{
				ReadSeriesText(node, entry.GetTextProperties());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				((ShapeElement)entry).SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return entry;
	}
	/// <summary>
	/// Collects keyed items from a list element into a KeyedItemSet. Only the one expected child
	/// name is read, and every other child goes to the warning helper.
	/// </summary>
	internal static KeyedItemSet ReadLegendEntries(FieldNode3 node)
	{
		KeyedItemSet items = new KeyedItemSet();
		while (node.Reader().MoveToNextChild(StringTable.Get(1247604555)))
		{
			if (node.Reader().LocalName() == StringTable.Get(1247604570))
			{
				items.Add(ReadKeyedItem(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(node.Reader());
		}
		return items;
	}
	/// <summary>
	/// Builds a KeyedItem2 tied to the document taken from the node's context. Its children reuse
	/// the data-label, marker, shape-property and text readers.
	/// </summary>
	private static KeyedItem2 ReadKeyedItem(FieldNode3 node)
	{
		KeyedItem2 item = new KeyedItem2(node.GetContext().GetDocument());
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247604570)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604588))
			{
				item.SetIndex(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247604539))
			{
				// The data label is read with default options and no series. That gives it no
				// parent options to inherit from, and ReadDataLabel does not mark any series as
				// having labels.
				item.SetDataLabel(ReadDataLabel(node, default(DataLabelOptions), default(ChartSeries)));
				continue;
			}
			if (name == StringTable.Get(1247606281))
			{
				ReadMarkerBody(node, item.GetMarker());
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, item.GetShapeFormat());
				continue;
			}
			if (name == StringTable.Get(1247603437))
			{
				ReadSeriesText(node, item.GetTextProperties());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				item.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return item;
	}
	/// <summary>
	/// Reads 3D view settings. Defaults passed to the reader are 0 for both rotations, 100 for the
	/// depth and height percentages and 30 for perspective, and a right-angle-axes child with no
	/// value counts as true.
	/// </summary>
	internal static View3DSettings ReadLayout(FieldNode3 node)
	{
		string name;
		WordsFieldReader reader = node.Reader();
		View3DSettings view = new View3DSettings();
		while (reader.MoveToNextChild(StringTable.Get(1247604441)))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247604484))
			{
				view.SetRightAngleAxes(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247604471))
			{
				view.SetRotationX(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247604460))
			{
				view.SetRotationY(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247604528))
			{
				view.SetDepthPercent(reader.ReadInt32(100));
				continue;
			}
			if (name == StringTable.Get(1247604517))
			{
				view.SetHeightPercent(reader.ReadInt32(100));
				continue;
			}
			if (name == StringTable.Get(1247604502))
			{
				view.SetPerspective(reader.ReadInt32(30));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				view.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return view;
	}
	/// <summary>
	/// Reads a set of protection flags into a ChartProtection. Each flag is set only when its child
	/// appears; a child present with no value counts as true through ReadBoolOrDefault(true).
	/// </summary>
	internal static ChartProtection ReadPlotFlags(WordsFieldReader reader)
	{
		ChartProtection protection = new ChartProtection();
		while (reader.MoveToNextChild(StringTable.Get(1247604365)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604436))
			{
				protection.SetChartObject(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247083293))
			{
				protection.SetData(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247604410))
			{
				protection.SetFormatting(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247604393))
			{
				protection.SetSelection(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247604377))
			{
				protection.SetUserInterface(reader.ReadBoolOrDefault(true));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return protection;
	}
	/// <summary>
	/// Reads a format id (default 0), a name taken as element text and extensions into a
	/// PivotSource. The caller must have the reader on the expected parent element.
	/// </summary>
	internal static PivotSource ReadStringCache(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		PivotSource source = new PivotSource();
		while (reader.MoveToNextChild(StringTable.Get(1247604328)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604348))
			{
				source.SetFormatId(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247144043))
			{
				source.SetName(reader.ReadText());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				source.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return source;
	}
	/// <summary>
	/// Reads up/down bar settings. The bars are enabled as soon as this element is read, and each
	/// bar kind is flagged present the moment its child element appears.
	/// </summary>
	internal static void ReadRenderingFlags(FieldNode3 node, UpDownBars bars)
	{
		bars.SetEnabled(true);
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247604267)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604318))
			{
				// The up-bars flag is set before its properties are read, so an up-bars element
				// with no children still counts as present.
				bars.SetHasUpBars(true);
				ReadChartPropertiesList(node, bars.GetUpBars());
				continue;
			}
			if (name == StringTable.Get(1247604303))
			{
				// Gap width falls back to 150 when the child has no value.
				bars.SetGapWidth(reader.ReadInt32(150));
				continue;
			}
			if (name == StringTable.Get(1247604280))
			{
				bars.SetHasDownBars(true);
				ReadChartPropertiesList(node, bars.GetDownBars());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				bars.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Collects integer indexes from repeated children into a ByteList and returns them as an
	/// array. When no matching child is present, the array is empty.
	/// </summary>
	internal static int[] ReadIndexList(WordsFieldReader reader)
	{
		ByteList indexes = ByteList.Create();
		while (reader.MoveToNextChild(StringTable.Get(1247604232)))
		{
			if (reader.LocalName() == StringTable.Get(1247604250))
			{
				indexes.Add(reader.ReadInt32(0));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return indexes.ToArray();
	}
	/// <summary>
	/// Reads a list of per-index series formats; each item child is handed to
	/// ReadSeriesCollectionItem, which adds it to the shared FormatCollection.
	/// </summary>
	internal static void ReadSeriesCollection(FieldNode3 node, FormatCollection formats)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247604202)))
		{
			if (reader.LocalName() == StringTable.Get(1247604216))
			{
				ReadSeriesCollectionItem(node, formats);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Index and format are gathered first and added only after the item's children end. The add is
	/// therefore made even when the item has no index child, in which case it uses index 0.
	/// </summary>
	private static void ReadSeriesCollectionItem(FieldNode3 node, FormatCollection formats)
	{
		WordsFieldReader reader = node.Reader();
		int index = 0;
		TextFormat format = new TextFormat();
		while (reader.MoveToNextChild(StringTable.Get(1247604216)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604588))
			{
				index = reader.ReadInt32(0);
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, format);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		// Added once per item element; what a repeated index does is left to FormatCollection.
		formats.Add(index, format);
	}
	/// <summary>
	/// Reads a data table tied to the plot area. The table is enabled by the element's presence,
	/// and each border or legend-key flag with no value counts as true.
	/// </summary>
	internal static ChartDataTable ReadDataTable(FieldNode3 node, PlotArea plotArea)
	{
		WordsFieldReader reader = node.Reader();
		ChartDataTable table = new ChartDataTable(plotArea);
		table.SetEnabled(true);
		while (reader.MoveToNextChild(StringTable.Get(1247604112)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604187))
			{
				table.HasHorizontalBorder = reader.ReadBoolOrDefault(true);
				continue;
			}
			if (name == StringTable.Get(1247604159))
			{
				table.HasOutlineBorder = reader.ReadBoolOrDefault(true);
				continue;
			}
			if (name == StringTable.Get(1247604141))
			{
				table.HasVerticalBorder = reader.ReadBoolOrDefault(true);
				continue;
			}
			if (name == StringTable.Get(1247604174))
			{
				table.HasLegendKeys = reader.ReadBoolOrDefault(true);
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, table.GetShapeFormat());
				continue;
			}
			if (name == StringTable.Get(1247603437))
			{
				ReadSeriesText(node, table.GetTextProperties());
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return table;
	}
	/// <summary>
	/// Reads the current element's children into a CellFormatState, taking the loop name from the
	/// reader so it works for any wrapper name. Outline level defaults to 0.
	/// </summary>
	internal static CellFormatState ReadSeriesItemsWithIndex(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		string elementName = reader.LocalName();
		CellFormatState state = new CellFormatState();
		while (reader.MoveToNextChild(elementName))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604099))
			{
				state.SetOutlineLevel(reader.ReadInt32(0));
				continue;
			}
			else if (name == StringTable.Get(1247604083))
			{
				state.SetBorders(ReadErrorBarSettings(reader));
				continue;
			}
			else if (name == StringTable.Get(1247603440))
			{
				// Shape properties go into a shading object that GetOrCreateShading makes on first
				// use, so repeated elements add to one object.
				ReadChartProperties(node, state.GetOrCreateShading());
				continue;
			}
			else if (name == StringTable.Get(1247603485))
			{
				state.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return state;
	}
	/// <summary>
	/// Builds a ChartTitleData with the same two-pass shape as ReadLegend: position, alignment and
	/// overlay come from attributes, then layout, overlay, shape properties, text, text properties
	/// and extensions come from children.
	/// </summary>
	internal static ChartTitleData ReadNumberCache(ChartContext context, FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		ChartTitleData title = new ChartTitleData(context);
		string name;
		while (reader.MoveToNextAttribute())
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247158299))
			{
				title.SetPosition(ValueParser2.ParsePosition(reader.AttributeValue(), LegendPlacement.Right));
				continue;
			}
			else if (name == StringTable.Get(1247604661))
			{
				title.SetAlignment(ValueParser2.ParseAlignment(reader.AttributeValue()));
				continue;
			}
			else if (name == StringTable.Get(1247604641))
			{
				title.SetOverlay(reader.ReadBoolFromCurrent());
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		reader.MoveToElement();
		while (reader.MoveToNextChild(StringTable.Get(1247037779)))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1246944179))
			{
				title.SetLayout(ReadManualLayout(node));
				continue;
			}
			else if (name == StringTable.Get(1247604641))
			{
				title.SetOverlay(reader.ReadBoolOrDefault(true));
				continue;
			}
			else if (name == StringTable.Get(1247603440))
			{
				// A new TextFormat replaces any earlier one before reading, so only the last
				// shape-properties child is kept.
				title.SetShapeFormat(new TextFormat());
				ReadChartProperties(node, title.GetShapeFormat());
				continue;
			}
			else if (name == StringTable.Get(1247158656))
			{
				title.SetText(ReadDataReference(node));
				continue;
			}
			else if (name == StringTable.Get(1247603437))
			{
				ReadSeriesText(node, title.GetTextProperties());
				continue;
			}
			else if (name == StringTable.Get(1247603485))
			{
				((ShapeElement)title).SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return title;
	}
	/// <summary>
	/// Reads only attributes into a LineFormat: a format code and a source-linked flag. Unlike the
	/// attribute loops in ReadLegend, it does not call MoveToElement afterwards.
	/// </summary>
	internal static LineFormat ReadStringValues(WordsFieldReader reader)
	{
		LineFormat format = new LineFormat();
		while (reader.MoveToNextAttribute())
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604070))
			{
				format.SetFormatCode(reader.AttributeValue());
				continue;
			}
			if (name == StringTable.Get(1247604053))
			{
				format.SetSourceLinked(reader.ReadBoolFromCurrent());
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		return format;
	}
	/// <summary>
	/// Fills an existing AxisScaling from its children. Maximum and minimum become AxisBound values
	/// with 0 as the fallback, and orientation is parsed with a default string from StringTable.
	/// </summary>
	internal static void ReadAxisScaling(FieldNode3 node, AxisScaling scaling)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247603358)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247604026))
			{
				// NaN is passed as the default so that a log-base element with no value can be
				// recognised. For example, an empty log-base child yields NaN, the branch skips
				// SetLogBase, and the scaling keeps whatever log base it already had.
				double logBase = reader.ReadDouble(double.NaN);
				if (double.IsNaN(logBase))
				{
					continue;
				}
				scaling.SetLogBase(logBase);
				continue;
			}
			if (name == StringTable.Get(1247136072))
			{
				scaling.Maximum = new AxisBound(reader.ReadDouble(0d));
				continue;
			}
			if (name == StringTable.Get(1247136070))
			{
				scaling.Minimum = new AxisBound(reader.ReadDouble(0d));
				continue;
			}
			if (name == StringTable.Get(1247136060))
			{
				scaling.SetOrientation(ValueParser2.ParseOrientation(reader.ReadString(StringTable.Get(1247606369))));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				((ShapeElement)scaling).SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Reads the gap-width attribute into the scaling's existing boundary object in place, then
	/// returns the reader to the element.
	/// </summary>
	internal static void ReadScalingBody(WordsFieldReader reader, AxisScaling scaling)
	{
		while (reader.MoveToNextAttribute())
		{
			if (reader.LocalName() == StringTable.Get(1247604303))
			{
				ReadBoundValue(reader, scaling.GetGapWidth());
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		reader.MoveToElement();
	}
	/// <summary>
	/// Reads axis bounds and units from attributes. Maximum and minimum replace the scaling's
	/// AxisBound values, while major and minor units are written into the boundary objects the axis
	/// already holds.
	/// </summary>
	internal static void ReadAxis(WordsFieldReader reader, ChartAxis axis)
	{
		while (reader.MoveToNextAttribute())
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247136072))
			{
				axis.Scaling.Maximum = ReadAxisBound(reader);
				continue;
			}
			if (name == StringTable.Get(1247136070))
			{
				axis.Scaling.Minimum = ReadAxisBound(reader);
				continue;
			}
			if (name == StringTable.Get(1247603056))
			{
				ReadBoundValue(reader, axis.GetMajorUnit());
				continue;
			}
			if (name == StringTable.Get(1247603040))
			{
				ReadBoundValue(reader, axis.GetMinorUnit());
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		reader.MoveToElement();
	}
	/// <summary>
	/// Writes one attribute into a BinBoundary. When the attribute equals the StringTable marker
	/// value the boundary is set to auto and keeps no number; otherwise the text is parsed as a
	/// double through DateFormatter2.
	/// </summary>
	private static void ReadBoundValue(WordsFieldReader reader, BinBoundary bound)
	{
		if (reader.AttributeValue() == StringTable.Get(1247159308))
		{
			bound.SetAuto(true);
			return;
		}
		bound.SetValue(DateFormatter2.ParseDouble(reader.AttributeValue()));
	}
	/// <summary>
	/// Same marker test as ReadBoundValue, but it returns a value instead of mutating one: the
	/// marker gives AxisBound.AutoValue, and any other text gives a new bound from
	/// DateFormatter2.ParseDouble.
	/// </summary>
	private static AxisBound ReadAxisBound(WordsFieldReader reader)
	{
		if (reader.AttributeValue() == StringTable.Get(1247159308))
		{
			return AxisBound.AutoValue;
		}
		return new AxisBound(DateFormatter2.ParseDouble(reader.AttributeValue()));
	}
	/// <summary>
	/// Reads display-unit settings and returns null when the element carried nothing. A ChartEx
	/// unit attribute with content or any child element counts as content.
	/// </summary>
	internal static AxisDisplayUnit ReadDisplayUnit(ChartContext context, FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		AxisDisplayUnit unit = new AxisDisplayUnit();
		string name;
		// Starts true and is cleared by the ChartEx unit attribute or by the first child of any
		// name, including unexpected ones.
		bool isEmpty = true;
		string unitValue;
		string elementName = reader.LocalName();
		if (reader.NamespaceUri() == Namespaces.GetUri(NamespaceKind.DrawingMLChartEx, false))
		{
			unitValue = reader.GetAttribute(StringTable.Get(1247604020), string.Empty);
			if (TextUtilities.HasContent(unitValue))
			{
				unit.Unit = ValueParser2.ParseDisplayUnit(unitValue);
				isEmpty = false;
			}
		}
		while (reader.MoveToNextChild(elementName))
		{
			// Cleared at the top of the loop, so even a child that ends up in the warning helper
			// makes the method return the unit.
			isEmpty = false;
			name = reader.LocalName();
			if (name == StringTable.Get(1247604001))
			{
				unit.Unit = ValueParser2.ParseDisplayUnit(reader.ReadString(StringTable.Get(1247606635)));
				continue;
			}
			if (name == StringTable.Get(1247603991))
			{
				unit.CustomUnit = reader.ReadDouble(0d);
				continue;
			}
			// Two different child names both produce the label, and the later one replaces the
			// earlier.
			if (name == StringTable.Get(1247603968) || name == StringTable.Get(1247603957))
			{
				unit.SetLabel(ReadDisplayUnitLabel(context, node));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				((ShapeElement)unit).SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		// For example, an empty element in the plain chart namespace never enters the loop,
		// isEmpty stays true, and the caller gets null rather than an empty AxisDisplayUnit.
		if (!isEmpty)
		{
			return unit;
		}
		return null;
	}
	/// <summary>
	/// Reads a display-unit label with layout, shape properties, text, text properties and
	/// extensions, using the current element's name as the loop bound.
	/// </summary>
	private static DisplayUnitLabel ReadDisplayUnitLabel(ChartContext context, FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		DisplayUnitLabel label = new DisplayUnitLabel(context);
		string elementName = reader.LocalName();
		while (reader.MoveToNextChild(elementName))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1246944179))
			{
				label.SetLayout(ReadManualLayout(node));
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, label.GetShapeFormat());
				continue;
			}
			if (name == StringTable.Get(1247158656))
			{
				label.SetText(ReadDataReference(node));
				continue;
			}
			if (name == StringTable.Get(1247603437))
			{
				ReadSeriesText(node, label.GetTextProperties());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				((ShapeElement)label).SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return label;
	}
	/// <summary>
	/// Returns null unless the inner layout element is present. When it is, a new MarginSpec is
	/// made and filled, and a repeated inner element replaces the earlier one.
	/// </summary>
	internal static MarginSpec ReadManualLayout(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		MarginSpec layout = null;
		while (reader.MoveToNextChild(StringTable.Get(1246944179)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247603940))
			{
				layout = new MarginSpec();
				ReadManualLayoutBody(node, layout);
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				// Extension children here are not stored; they go to the data-loss warning helper
				// instead.
				DrawingMlHelper.FinishDataLossWarning(reader);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return layout;
	}
	/// <summary>
	/// Maps the four single-letter children and their mode children onto the MarginSpec's side
	/// setters and unit setters. Numbers default to 0, and each mode is parsed with a StringTable
	/// default.
	/// </summary>
	private static void ReadManualLayoutBody(FieldNode3 node, MarginSpec layout)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247603940)))
		{
			string name = reader.LocalName();
			if (name == "h")
			{
				layout.Left(reader.ReadDouble(0d));
				continue;
			}
			if (name == "w")
			{
				layout.Top(reader.ReadDouble(0d));
				continue;
			}
			if (name == "x")
			{
				layout.Right(reader.ReadDouble(0d));
				continue;
			}
			if (name == "y")
			{
				layout.Bottom(reader.ReadDouble(0d));
				continue;
			}
			if (name == StringTable.Get(1247603913))
			{
				layout.LeftUnit(ValueParser2.ParseLayoutMode(reader.ReadString(StringTable.Get(1247606452))));
				continue;
			}
			if (name == StringTable.Get(1247603909))
			{
				layout.TopUnit(ValueParser2.ParseLayoutMode(reader.ReadString(StringTable.Get(1247606452))));
				continue;
			}
			if (name == StringTable.Get(1247603889))
			{
				layout.RightUnit(ValueParser2.ParseLayoutMode(reader.ReadString(StringTable.Get(1247606452))));
				continue;
			}
			if (name == StringTable.Get(1247603885))
			{
				layout.BottomUnit(ValueParser2.ParseLayoutMode(reader.ReadString(StringTable.Get(1247606452))));
				continue;
			}
			if (name == StringTable.Get(1247603865))
			{
				layout.Mode(ValueParser2.ParseLayoutTarget(reader.ReadString(StringTable.Get(1247606419))));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				layout.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Reads a text element into an EffectFormat. The text can come from rich text, a literal
	/// value, a string reference or a nested body holding a formula and value.
	/// </summary>
	internal static EffectFormat ReadDataReference(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		EffectFormat text = new EffectFormat();
		while (reader.MoveToNextChild(StringTable.Get(1247158656)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247603854))
			{
				// A new RichTextBody is installed before the copy, so a repeated rich-text child
				// replaces the earlier one. The copy is bounded by the rich-text element's name.
				text.SetRichText(new RichTextBody());
				ElementCopier.Copy(node, text.GetRichText(), StringTable.Get(1247603854));
				continue;
			}
			if (name == StringTable.Get(1247024129))
			{
				text.SetValue(reader.ReadText());
				continue;
			}
			if (name == StringTable.Get(1247603835))
			{
				text.SetReference(ReadSeriesData(node));
				continue;
			}
			if (name == StringTable.Get(1247603830))
			{
				ReadEffectBody(node, text);
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				text.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return text;
	}
	/// <summary>
	/// Reads a formula and a literal value into the same EffectFormat. A new FormulaReference
	/// replaces any earlier formula before it is filled.
	/// </summary>
	private static void ReadEffectBody(FieldNode3 node, EffectFormat text)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247603830)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247024241))
			{
				text.SetFormula(new FormulaReference());
				ReadFormulaReference(reader, text.GetFormula());
				continue;
			}
			if (name == StringTable.Get(1247024129))
			{
				text.SetValue(reader.ReadText());
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Returns the series data read from the one expected child, or null when that child is absent.
	/// A repeated child replaces the earlier result.
	/// </summary>
	internal static SeriesDataSource ReadSeriesSource(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		SeriesDataSource source = null;
		while (reader.MoveToNextChild(StringTable.Get(1247603787)))
		{
			if (reader.LocalName() == StringTable.Get(1247603809))
			{
				source = ReadSeriesData(node);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return source;
	}
	/// <summary>
	/// Returns Guid.Empty unless the expected child carries a non-empty attribute. The Guid
	/// constructor throws FormatException when a non-empty value is not in a GUID format.
	/// </summary>
	internal static Guid ReadGuid(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		Guid id = Guid.Empty;
		while (reader.MoveToNextChild(StringTable.Get(1247603787)))
		{
			if (reader.LocalName() == StringTable.Get(1247603777))
			{
				string value = reader.GetAttribute(StringTable.Get(1247260259), string.Empty);
				if (value != string.Empty)
				{
					id = new Guid(value);
				}
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return id;
	}
	/// <summary>
	/// Builds a SeriesDataSource whose kind comes from the current element's name through
	/// GetSeriesKind, then reads the dimension type attribute and the formula, number-format
	/// formula, caches, levels and extensions.
	/// </summary>
	internal static SeriesDataSource ReadSeriesData(FieldNode3 node)
	{
		string name;
		WordsFieldReader reader = node.Reader();
		string elementName = reader.LocalName();
		SeriesDataSource source = new SeriesDataSource(GetSeriesKind(elementName));
		int level = 0;
		// The dimension type attribute is read before the child loop, while the reader is still on
		// the element itself.
		source.SetDimensionType(ValueParser2.ParseDimensionType(reader.GetAttribute(StringTable.Get(1247136171), string.Empty)));
		while (reader.MoveToNextChild(elementName))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247024241))
			{
				ReadFormulaReference(reader, source.GetFormula());
				continue;
			}
			if (name == StringTable.Get(1247603762))
			{
				ReadFormulaReference(reader, source.GetNumberFormatFormula());
				continue;
			}
			// Three cache names share ReadCategoryValues, and every cache child writes into the
			// same value cache owned by the source.
			if (name == StringTable.Get(1247603753) || name == StringTable.Get(1247603738) || name == StringTable.Get(1247603723))
			{
				ReadCategoryValues(node, source.GetValues());
				continue;
			}
			if (name == StringTable.Get(1247601662))
			{
				ReadSeriesValues(node, source.GetValues());
				continue;
			}
			if (name == StringTable.Get(1247158366))
			{
				// level counts level children in document order, starting at 0. Levels hold
				// numbers only when the element name is the one GetSeriesKind maps to
				// NumericDimension. For example, the third level child is read as level 2.
				ReadLevel(reader, source.GetValues(), elementName == StringTable.Get(1247601639), level);
				level++;
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				source.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return source;
	}
	/// <summary>
	/// Reads the direction attribute before the element text, because reading the text moves the
	/// reader past the element's attributes.
	/// </summary>
	private static void ReadFormulaReference(WordsFieldReader reader, FormulaReference formula)
	{
		formula.SetDirection(ValueParser2.ParseFormulaDirection(reader.GetAttribute(StringTable.Get(1247079222), string.Empty)));
		formula.SetFormula(reader.ReadText());
	}
	/// <summary>
	/// Maps a series element name to a SeriesKind. Two names map to MultiLevelString, two to
	/// String, one each to NumericDimension and Number, and any other name gives None.
	/// </summary>
	private static SeriesKind GetSeriesKind(string elementName)
	{
		if (elementName == StringTable.Get(1247601618) || elementName == StringTable.Get(1247601605))
		{
			return SeriesKind.MultiLevelString;
		}
		if (elementName == StringTable.Get(1247601639))
		{
			return SeriesKind.NumericDimension;
		}
		if (elementName == StringTable.Get(1247601584))
		{
			return SeriesKind.Number;
		}
		if (elementName == StringTable.Get(1247603835) || elementName == StringTable.Get(1247603809))
		{
			return SeriesKind.String;
		}
		return SeriesKind.None;
	}
	/// <summary>
	/// Reads a point count and level children into a value cache, numbering levels from 0 in
	/// document order. Levels read here are always treated as text, because isNumeric is passed as
	/// false.
	/// </summary>
	internal static void ReadSeriesValues(FieldNode3 node, SeriesValueCache values)
	{
		WordsFieldReader reader = node.Reader();
		string elementName = reader.LocalName();
		int level = 0;
		while (reader.MoveToNextChild(elementName))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247601571))
			{
				values.SetPointCount(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247158366))
			{
				ReadLevel(reader, values, false, level);
				level++;
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				values.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Reads one level of points. Each point index gets a single series object in the cache, and
	/// every level stores its value on that object at this level number, so a point appearing in
	/// several levels collects one value per level.
	/// </summary>
	private static void ReadLevel(WordsFieldReader reader, SeriesValueCache values, bool isNumeric, int level)
	{
		// Only ChartEx levels carry attributes. These become a LabelRecord stored in the cache's
		// level list.
		if (reader.NamespaceUri() == Namespaces.GetUri(NamespaceKind.DrawingMLChartEx, false))
		{
			LabelRecord record = new LabelRecord();
			while (reader.MoveToNextAttribute())
			{
				string name = reader.LocalName();
				if (name == StringTable.Get(1247601571))
				{
					record.SetPointCount(reader.AttributeIntValue());
					continue;
				}
				if (name == StringTable.Get(1247604070))
				{
					record.SetFormatCode(reader.AttributeValue());
					continue;
				}
				if (name == StringTable.Get(1247144043))
				{
					record.SetName(reader.AttributeValue());
					continue;
				}
				DrawingMlHelper.AddUnexpectedWarning(reader);
			}
			// Pads the level list with nulls so the record lands at its level number. For example,
			// with one stored level and level 3, two nulls are added (count 1 to 3) and the record
			// becomes entry 3.
			while (values.GetLevels().Count < level)
			{
				values.AddLevel(null);
			}
			values.AddLevel(record);
		}
		reader.MoveToElement();
		// Point children are read whether or not the namespace branch ran.
		while (reader.MoveToNextChild(StringTable.Get(1247158366)))
		{
			if (reader.LocalName() == StringTable.Get(1247037521))
			{
				// The point is parsed as Number or String to match isNumeric, so Magnitude or
				// Title is the value used below.
				DataPoint point = ReadPointDataEntry(reader, isNumeric ? SeriesKind.Number : SeriesKind.String);
				// Looks up any series already stored for this point index so later levels add to
				// it instead of creating a duplicate.
				ChartSeriesBase2 series = (ChartSeriesBase2)values[point.GetIndex()];
				if (isNumeric)
				{
					if (series == null)
					{
						// Numeric series receive the cache's level list; text series are created
						// with only their index.
						series = new CurveSeries(point.GetIndex(), values.GetLevels());
						values.AddPoint(series);
					}
					series.SetLevelValue(point.Magnitude(), level);
					continue;
				}
				if (series == null)
				{
					series = new TextSeries(point.GetIndex());
					values.AddPoint(series);
				}
				series.SetLevelValue(point.Title(), level);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Reads a flat cache: format code, point count and points, each parsed as the cache's own
	/// kind, plus extensions.
	/// </summary>
	internal static void ReadCategoryValues(FieldNode3 node, SeriesValueCache values)
	{
		WordsFieldReader reader = node.Reader();
		string name;
		string elementName = reader.LocalName();
		while (reader.MoveToNextChild(elementName))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247604070))
			{
				values.SetFormatCode(reader.ReadText());
				continue;
			}
			if (name == StringTable.Get(1247601571))
			{
				values.SetPointCount(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247037521))
			{
				values.AddPoint(ReadPointDataEntry(reader, values.GetKind()));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				values.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		// After all children are read, number points without a format code take the cache's code.
		// For example, a point with no code in a cache whose code child came last still gets that
		// code, because the copy runs once the loop ends.
		if (values.GetKind() == SeriesKind.Number)
		{
			foreach (ValueDataPoint point in values)
			{
				if (!TextUtilities.HasContent(point.GetFormatCode()))
				{
					point.SetFormatCode(values.GetFormatCode());
				}
			}
		}
	}
	/// <summary>
	/// Parses one point element into a TextDataPoint or ValueDataPoint. Index (default 0) and
	/// format code come from attributes, and the text comes from the element itself in ChartEx or
	/// from a value child otherwise.
	/// </summary>
	internal static DataPoint ReadPointDataEntry(WordsFieldReader reader, SeriesKind kind)
	{
		string text;
		int index = 0;
		text = null;
		string formatCode = null;
		string name;
		// The namespace is checked before the attribute loop moves the reader onto attributes.
		bool isChartEx = reader.NamespaceUri() == Namespaces.GetUri(NamespaceKind.DrawingMLChartEx, false);
		while (reader.MoveToNextAttribute())
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247604588))
			{
				index = reader.AttributeIntValue();
				continue;
			}
			if (name == StringTable.Get(1247604070))
			{
				formatCode = reader.AttributeValue();
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		reader.MoveToElement();
		// In ChartEx the value is the element's own text. In the plain namespace it is the last
		// value child found, and text stays null if there is none.
		if (isChartEx)
		{
			text = reader.ReadText();
		}
		else
		{
			while (reader.MoveToNextChild(StringTable.Get(1247037521)))
			{
				if (reader.LocalName() == StringTable.Get(1247024129))
				{
					text = reader.ReadText();
				}
				else
				{
					DrawingMlHelper.FinishUnexpectedWarning(reader);
				}
			}
		}
		// Only String kind produces a text point. Number and every other kind take the parse path
		// below.
		if (kind == SeriesKind.String)
		{
			return new TextDataPoint(index, text);
		}
		// The text is parsed as a double even if no value was found, so a missing value reaches
		// DateFormatter2.ParseDouble as null.
		double value = DateFormatter2.ParseDouble(text);
		return new ValueDataPoint(index, value, formatCode);
	}
	/// <summary>
	/// Reads a data point into property slots keyed by Band, so only the children present set
	/// values.
	/// </summary>
	internal static ChartDataPoint ReadDataPoint(FieldNode3 node, ChartGroup group)
	{
		WordsFieldReader reader = node.Reader();
		string name;
		ChartDataPoint point = new ChartDataPoint(group);
		ChartMarker marker;
		TextFormat format;
		string elementName = reader.LocalName();
		// ChartEx carries the index as an attribute (default 0); a later index child would
		// overwrite it.
		if (reader.NamespaceUri() == Namespaces.GetUri(NamespaceKind.DrawingMLChartEx, false))
		{
			point.GetProperties().Set(Band.Index, reader.GetAttribute(StringTable.Get(1247604588), 0));
		}
		while (reader.MoveToNextChild(elementName))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247601565))
			{
				point.GetProperties().Set(Band.Bubble3D, reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247601550))
			{
				point.GetProperties().Set(Band.Explosion, reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247604588))
			{
				point.GetProperties().Set(Band.Index, reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247601534))
			{
				point.GetProperties().Set(Band.InvertIfNegative, reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247606281))
			{
				// Each marker child gets a new ChartMarker bound to the same group before its body
				// is read into it.
				marker = new ChartMarker(group);
				ReadMarkerBody(node, marker);
				point.GetProperties().Set(Band.Marker, marker);
				continue;
			}
			if (name == StringTable.Get(1247604083))
			{
				point.GetProperties().Set(Band.PictureOptions, ReadErrorBarSettings(reader));
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				format = new TextFormat();
				ReadChartProperties(node, format);
				point.GetProperties().Set(Band.ShapeFormat, format);
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				point.GetProperties().Set(Band.Extensions, ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return point;
	}
	/// <summary>
	/// Reads the picture-options children into a RenderState. The three flags count as true when
	/// the child has no value, and the weight defaults to 0.
	/// </summary>
	internal static RenderState ReadErrorBarSettings(WordsFieldReader reader)
	{
		RenderState options = new RenderState();
		while (reader.MoveToNextChild(StringTable.Get(1247604083)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247601511))
			{
				options.SetLocked(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247601494))
			{
				options.SetEnabled(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247601467))
			{
				options.SetVisible(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247601448))
			{
				options.SetLineStyle(ValueParser2.ParsePictureFormat(reader.ReadString(StringTable.Get(1247036246))));
				continue;
			}
			if (name == StringTable.Get(1247601436))
			{
				options.SetWeight(reader.ReadDouble(0d));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return options;
	}
	/// <summary>
	/// Fills an existing marker's property slots: size defaults to 7, the symbol is parsed with a
	/// StringTable default, and shape properties go into a fresh TextFormat.
	/// </summary>
	internal static void ReadMarkerBody(FieldNode3 node, ChartMarker marker)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247606281)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247183844))
			{
				marker.GetProperties().Set(MarkerProperty.Size, reader.ReadInt32(7));
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				TextFormat format = new TextFormat();
				ReadChartProperties(node, format);
				marker.GetProperties().Set(MarkerProperty.ShapeFormat, format);
				continue;
			}
			if (name == StringTable.Get(1246957007))
			{
				marker.GetProperties().Set(MarkerProperty.Symbol, ValueParser2.ParseMarkerSymbol(reader.ReadString(StringTable.Get(1247103498))));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				marker.GetProperties().Set(MarkerProperty.Extensions, ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Reads a data-label collection for a group and an optional series. Shared option children
	/// fill one options object, and each individual label is built on top of those options.
	/// </summary>
	internal static ChartDataLabelCollection ReadDataLabels(FieldNode3 node, ChartGroup group, ChartSeries series)
	{
		string name;
		WordsFieldReader reader = node.Reader();
		ChartDataLabelCollection labels = new ChartDataLabelCollection(group, series);
		// Marks the series as having data labels as soon as the element is read, even if it turns
		// out to contain no labels.
		if (series != null)
		{
			series.SetHasDataLabels(true);
		}
		DataLabelOptions options = labels.GetOptions();
		string position;
		int index;
		string elementName = reader.LocalName();
		// A ChartEx position attribute is applied only when it has content; otherwise the options
		// keep their own default.
		if (reader.NamespaceUri() == Namespaces.GetUri(NamespaceKind.DrawingMLChartEx, false))
		{
			position = reader.GetAttribute(StringTable.Get(1247158299), string.Empty);
			if (TextUtilities.HasContent(position))
			{
				options.Set(DataLabelProperty.Position, ValueParser2.ParseLabelPosition(position));
			}
		}
		while (reader.MoveToNextChild(elementName))
		{
			name = reader.LocalName();
			// Every name in this list is a shared option, and all of them go to
			// ReadDataLabelProperty with isRoot false.
			if (name == StringTable.Get(1247603302) || name == StringTable.Get(1247603485) || name == StringTable.Get(1247603281) || name == StringTable.Get(1247601413) || name == StringTable.Get(1247601399) || name == StringTable.Get(1246928261) || name == StringTable.Get(1247601348) || name == StringTable.Get(1247601322) || name == StringTable.Get(1247601304) || name == StringTable.Get(1247601294) || name == StringTable.Get(1247601276) || name == StringTable.Get(1247603440) || name == StringTable.Get(1247603437) || name == StringTable.Get(1247601361) || name == StringTable.Get(1247601224) || name == StringTable.Get(1247601212))
			{
				ReadDataLabelProperty(node, options, false);
				continue;
			}
			// Two child names create an individual label. Each one is built with the shared
			// options object at that point in the read, so options read after a label are not seen
			// while that label is being read.
			if (name == StringTable.Get(1247601377) || name == StringTable.Get(1247604539))
			{
				labels.Add(ReadDataLabel(node, options, series));
				continue;
			}
			if (name == StringTable.Get(1247601254))
			{
				// -1 is the default, so a hide child without an index attribute is skipped. For
				// example, an index of 2 hides the label the collection returns for index 2.
				index = reader.GetAttribute(StringTable.Get(1247604588), -1);
				if (index >= 0)
				{
					labels[index].IsHidden = true;
				}
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		// Called once after every child is read so the collection can complete its setup from the
		// full set of labels and options.
		labels.FinishLoading();
		return labels;
	}
	/// <summary>
	/// Reads one label whose options are built from the shared options passed in. ChartEx supplies
	/// the index and position as attributes, and every child is read as an option property.
	/// </summary>
	private static ChartDataLabel ReadDataLabel(FieldNode3 node, DataLabelOptions options, ChartSeries series)
	{
		WordsFieldReader reader = node.Reader();
		ChartDataLabel label = new ChartDataLabel(options, series);
		string elementName = reader.LocalName();
		if (reader.NamespaceUri() == Namespaces.GetUri(NamespaceKind.DrawingMLChartEx, false))
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.LocalName();
				if (name == StringTable.Get(1247604588))
				{
					label.SetIndex(reader.AttributeIntValue());
					continue;
				}
				if (name == StringTable.Get(1247158299))
				{
					label.GetOptions().Set(DataLabelProperty.Position, ValueParser2.ParseLabelPosition(reader.AttributeValue()));
					continue;
				}
				DrawingMlHelper.AddUnexpectedWarning(reader);
			}
			reader.MoveToElement();
		}
		// No unknown-name branch here: every child goes to ReadDataLabelProperty, which warns
		// about names it does not handle.
		while (reader.MoveToNextChild(elementName))
		{
			ReadDataLabelProperty(node, label.GetOptions(), false);
		}
		return label;
	}
	/// <summary>
	/// Reads document-level label options with no parent options. Passing isRoot true makes shape
	/// properties go into ShapeData instead of a TextFormat.
	/// </summary>
	internal static DataLabelOptions ReadRootDataLabels(FieldNode3 node)
	{
		DataLabelOptions options = new DataLabelOptions(default(DataLabelOptions), node.GetContext(), false);
		while (node.Reader().MoveToNextChild(StringTable.Get(1247603787)))
		{
			ReadDataLabelProperty(node, options, true);
		}
		return options;
	}
	/// <summary>
	/// Reads the single child the reader is on into one DataLabelProperty slot and returns. The
	/// callers supply the loop, so each call handles exactly one child.
	/// </summary>
	private static void ReadDataLabelProperty(FieldNode3 node, DataLabelOptions options, bool isRoot)
	{
		string name;
		WordsFieldReader reader = node.Reader();
		name = reader.LocalName();
		if (name == StringTable.Get(1247603302))
		{
			options.Set(DataLabelProperty.Delete, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601413))
		{
			options.Set(DataLabelProperty.Position, ValueParser2.ParseLabelPosition(reader.ReadString(StringTable.Get(1247037715))));
			return;
		}
		if (name == StringTable.Get(1247604588))
		{
			options.Set(DataLabelProperty.Index, reader.ReadInt32(0));
			return;
		}
		if (name == StringTable.Get(1246944179))
		{
			options.Set(DataLabelProperty.Layout, ReadManualLayout(node));
			return;
		}
		if (name == StringTable.Get(1247603281))
		{
			options.Set(DataLabelProperty.NumberFormat, ReadStringValues(reader));
			return;
		}
		if (name == StringTable.Get(1246928261))
		{
			options.Set(DataLabelProperty.Separator, reader.ReadText());
			return;
		}
		if (name == StringTable.Get(1247601361))
		{
			options.Set(DataLabelProperty.ShowBubbleSize, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601348))
		{
			options.Set(DataLabelProperty.ShowCategoryName, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601224))
		{
			options.Set(DataLabelProperty.ShowLegendKey, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601322))
		{
			options.Set(DataLabelProperty.ShowPercentage, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601304))
		{
			options.Set(DataLabelProperty.ShowSeriesName, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601399))
		{
			options.Set(DataLabelProperty.ShowValue, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601276))
		{
			options.Set(DataLabelProperty.ShowLeaderLines, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601174))
		{
			options.Set(DataLabelProperty.ShowDataLabelsRange, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247603440))
		{
			ShapeData data;
			// Root options store shape properties through ShapeDataReader, and per-label options
			// use ReadChartProperties. Either way the result goes into a different slot.
			if (isRoot)
			{
				data = new ShapeData();
				ShapeDataReader.Read(node, data);
				options.Set(DataLabelProperty.ShapeData, data);
				return;
			}
			TextFormat format = new TextFormat();
			ReadChartProperties(node, format);
			options.Set(DataLabelProperty.ShapeFormat, format);
			return;
		}
		if (name == StringTable.Get(1247158656))
		{
			options.Set(DataLabelProperty.Text, ReadDataReference(node));
			return;
		}
		if (name == StringTable.Get(1247603437))
		{
			ThreeDFormat textProperties = new ThreeDFormat();
			ReadSeriesText(node, textProperties);
			options.Set(DataLabelProperty.TextProperties, textProperties);
			return;
		}
		if (name == StringTable.Get(1247601294))
		{
			TextFormat leaderFormat = new TextFormat();
			ReadChartPropertiesList(node, leaderFormat);
			options.Set(DataLabelProperty.LeaderLines, leaderFormat);
			return;
		}
		// One element sets three show flags from attributes. The series and category flags default
		// to false and the value flag to true when their attributes are absent.
		if (name == StringTable.Get(1247601212))
		{
			options.Set(DataLabelProperty.ShowSeriesName, reader.GetAttribute(StringTable.Get(1247601133), false));
			options.Set(DataLabelProperty.ShowCategoryName, reader.GetAttribute(StringTable.Get(1247601116), false));
			options.Set(DataLabelProperty.ShowValue, reader.GetAttribute(StringTable.Get(1247080929), true));
			return;
		}
		if (name == StringTable.Get(1247601148))
		{
			options.Set(DataLabelProperty.SaveExtended, reader.ReadBoolOrDefault(true));
			return;
		}
		if (name == StringTable.Get(1247601187))
		{
			ReadFieldTable(reader, options);
			return;
		}
		if (name == StringTable.Get(1247603485))
		{
			options.Set(DataLabelProperty.Extensions, ExtensionReader.Read(node));
			return;
		}
		DrawingMlHelper.FinishUnexpectedWarning(reader);
	}
	/// <summary>
	/// Moves into the field-table element and collects the text of each child until the reader
	/// reports the table's name again. The list is stored only when at least one field was read.
	/// </summary>
	private static void ReadFieldTable(WordsFieldReader reader, DataLabelOptions options)
	{
		System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
		reader.MoveToNextChild(StringTable.Get(1247601187));
		while (reader.LocalName() != StringTable.Get(1247601187))
		{
			string field = XmlHelper.ReadElementText(reader.GetXmlReader());
			fields.Add(field);
		}
		if (fields.Count > 0)
		{
			options.Set(DataLabelProperty.FieldTable, fields);
		}
	}
	/// <summary>
	/// Reads error-bar settings. Direction, value type and bar type are parsed from text with empty
	/// defaults, a no-end-cap child with no value counts as true, and the value defaults to 0.
	/// </summary>
	internal static ErrorBarData ReadErrorBarBounds(FieldNode3 node)
	{
		string name;
		WordsFieldReader reader = node.Reader();
		ErrorBarData errorBars = new ErrorBarData();
		while (reader.MoveToNextChild(StringTable.Get(1247601027)))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247601063))
			{
				errorBars.SetDirection(ValueParser2.ParseErrorBarDirection(reader.ReadString(string.Empty)));
				continue;
			}
			if (name == StringTable.Get(1247601072))
			{
				errorBars.SetValueType(ValueParser2.ParseErrorValueType(reader.ReadString(string.Empty)));
				continue;
			}
			// Minus and plus values are read into the data categories the error bars already own,
			// rather than into new objects.
			if (name == StringTable.Get(1247023000))
			{
				ReadSeriesGroup(node, errorBars.GetMinus().GetSource());
				continue;
			}
			if (name == StringTable.Get(1247024821))
			{
				ReadSeriesGroup(node, errorBars.GetPlus().GetSource());
				continue;
			}
			if (name == StringTable.Get(1247601042))
			{
				errorBars.SetNoEndCap(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247601089))
			{
				errorBars.SetType(ValueParser2.ParseErrorBarType(reader.ReadString(string.Empty)));
				continue;
			}
			if (name == StringTable.Get(1247260259))
			{
				errorBars.SetValue(reader.ReadDouble(0d));
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, errorBars.GetShapeFormat());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				errorBars.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return errorBars;
	}
	/// <summary>
	/// Reads the current element's children: a subsets child is split into primary and secondary
	/// lists, and any other child is tried as a series entry and added as primary.
	/// </summary>
	internal static void ReadSeriesGroup(FieldNode3 node, DataPointCategory group)
	{
		WordsFieldReader reader = node.Reader();
		string elementName = reader.LocalName();
		while (reader.MoveToNextChild(elementName))
		{
			if (reader.LocalName() == StringTable.Get(1247601021))
			{
				ReadSeriesGroupSubsets(node, group);
				continue;
			}
			// No warning call here because ReadSeriesEntry issues the warning itself and returns
			// null for names it does not know.
			SeriesDataSource source = ReadSeriesEntry(node);
			if (source != null)
			{
				group.AddPrimary(source);
			}
		}
	}
	/// <summary>
	/// Routes the two subset children to the primary and secondary readers; any other child goes to
	/// the warning helper.
	/// </summary>
	private static void ReadSeriesGroupSubsets(FieldNode3 node, DataPointCategory group)
	{
		WordsFieldReader reader = node.Reader();
		string elementName = reader.LocalName();
		while (reader.MoveToNextChild(elementName))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247600998))
			{
				ReadPrimarySeries(node, group);
				continue;
			}
			if (name == StringTable.Get(1247600977))
			{
				ReadSecondarySeries(node, group);
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Adds every series entry under the primary element to the group's primary list, skipping
	/// entries that ReadSeriesEntry returns as null.
	/// </summary>
	private static void ReadPrimarySeries(FieldNode3 node, DataPointCategory group)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247600998)))
		{
			SeriesDataSource source = ReadSeriesEntry(node);
			if (source != null)
			{
				group.AddPrimary(source);
			}
		}
	}
	/// <summary>
	/// Same as ReadPrimarySeries but adds to the secondary list.
	/// </summary>
	private static void ReadSecondarySeries(FieldNode3 node, DataPointCategory group)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247600977)))
		{
			SeriesDataSource source = ReadSeriesEntry(node);
			if (source != null)
			{
				group.AddSecondary(source);
			}
		}
	}
	/// <summary>
	/// Chooses a reader by element name. Three literal cache names make a new cache of String,
	/// MultiLevelString or Number kind, and four reference names go through ReadSeriesData.
	/// </summary>
	private static SeriesDataSource ReadSeriesEntry(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		string name = reader.LocalName();
		if (name == StringTable.Get(1247600962))
		{
			SeriesValueCache stringValues = new SeriesValueCache(SeriesKind.String);
			ReadCategoryValues(node, stringValues);
			return new SeriesDataSource(stringValues);
		}
		else if (name == StringTable.Get(1247600936))
		{
			SeriesValueCache multiLevelValues = new SeriesValueCache(SeriesKind.MultiLevelString);
			ReadSeriesValues(node, multiLevelValues);
			return new SeriesDataSource(multiLevelValues);
		}
		else if (name == StringTable.Get(1247600957))
		{
			SeriesValueCache numberValues = new SeriesValueCache(SeriesKind.Number);
			ReadCategoryValues(node, numberValues);
			return new SeriesDataSource(numberValues);
		}
		else if (name == StringTable.Get(1247601584) || name == StringTable.Get(1247603809) || name == StringTable.Get(1247603835) || name == StringTable.Get(1247601618))
		{
			return ReadSeriesData(node);
		}
		// Unknown names are reported and give null, which the callers skip.
		DrawingMlHelper.FinishUnexpectedWarning(reader);
		return null;
	}
	/// <summary>
	/// Reads trendline settings. Numbers default to 0, the two display flags count as true when
	/// their children have no value, and the label goes through ReadShapeFormatting.
	/// </summary>
	internal static TrendlineData ReadSeriesValuesBody(FieldNode3 node)
	{
		string name;
		WordsFieldReader reader = node.Reader();
		TrendlineData trendline = new TrendlineData();
		while (reader.MoveToNextChild(StringTable.Get(1247600799)))
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247600915))
			{
				trendline.SetBackward(reader.ReadDouble(0d));
				continue;
			}
			if (name == StringTable.Get(1247600893))
			{
				trendline.SetDisplayEquation(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247600872))
			{
				trendline.SetForward(reader.ReadDouble(0d));
				continue;
			}
			if (name == StringTable.Get(1247600858))
			{
				trendline.SetIntercept(reader.ReadDouble(0d));
				continue;
			}
			if (name == StringTable.Get(1247600908))
			{
				trendline.SetDisplayRSquared(reader.ReadBoolOrDefault(true));
				continue;
			}
			if (name == StringTable.Get(1247144043))
			{
				trendline.SetName(reader.ReadText());
				continue;
			}
			if (name == StringTable.Get(1247600838))
			{
				trendline.SetLabel(ReadShapeFormatting(node));
				continue;
			}
			if (name == StringTable.Get(1247600842))
			{
				trendline.SetOrder(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247600811))
			{
				trendline.SetType(ValueParser2.ParseTrendlineType(reader.ReadString(string.Empty)));
				continue;
			}
			if (name == StringTable.Get(1247024777))
			{
				trendline.SetPeriod(reader.ReadInt32(0));
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, trendline.GetShapeFormat());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				trendline.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return trendline;
	}
	/// <summary>
	/// Reads a trendline label into a ShapeFormatting. Shape and text properties go into objects
	/// that EnsureTextFormat and EnsureThreeD provide, while the number format, layout and text
	/// replace earlier values.
	/// </summary>
	private static ShapeFormatting ReadShapeFormatting(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		ShapeFormatting label = new ShapeFormatting();
		while (reader.MoveToNextChild(StringTable.Get(1247600838)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247603281))
			{
				label.SetLine(ReadStringValues(reader));
				continue;
			}
			if (name == StringTable.Get(1246944179))
			{
				label.SetFill(ReadManualLayout(node));
				continue;
			}
			if (name == StringTable.Get(1247603440))
			{
				ReadChartProperties(node, label.EnsureTextFormat());
				continue;
			}
			if (name == StringTable.Get(1247158656))
			{
				label.SetEffect(ReadDataReference(node));
				continue;
			}
			if (name == StringTable.Get(1247603437))
			{
				ReadSeriesText(node, label.EnsureThreeD());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				label.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return label;
	}
	/// <summary>
	/// Reads a point whose index comes from an attribute (default 0) and whose shape format is
	/// replaced by a new TextFormat for each shape-properties child.
	/// </summary>
	internal static ChartDataPoint2 ReadMultiLevelLabels(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		ChartDataPoint2 point = new ChartDataPoint2();
		point.SetIndex(reader.GetAttribute(StringTable.Get(1247604588), 0));
		while (reader.MoveToNextChild(StringTable.Get(1247600783)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247603440))
			{
				point.SetShapeFormat(new TextFormat());
				ReadChartProperties(node, point.GetShapeFormat());
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				point.SetExtensions(ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return point;
	}
	/// <summary>
	/// Stores the dimension direction attribute and any extensions under the two keys the caller
	/// supplies, so one reader serves several containers.
	/// </summary>
	internal static void ReadTextPairs(FieldNode3 node, PropertyContainer container, PropertyKey directionKey, PropertyKey extensionsKey)
	{
		WordsFieldReader reader = node.Reader();
		string elementName = reader.LocalName();
		container.Set(directionKey, ValueParser2.ParseDataDirection(reader.GetAttribute(StringTable.Get(1247136171), string.Empty)));
		while (reader.MoveToNextChild(elementName))
		{
			if (reader.LocalName() == StringTable.Get(1247603485))
			{
				container.Set(extensionsKey, ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Fills the three transformation slots from their own child names using ChildParser with the
	/// node's fixer; a repeated child replaces its slot.
	/// </summary>
	internal static TransformationSet ReadTransformations(FieldNode3 node)
	{
		WordsFieldReader reader = node.Reader();
		TransformationSet transformations = new TransformationSet();
		while (reader.MoveToNextChild(StringTable.Get(1247600725)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247600747))
			{
				transformations.SetSecondary(ChildParser.Parse(reader, node.GetFixer()));
				continue;
			}
			if (name == StringTable.Get(1247600762))
			{
				transformations.SetPrimary(ChildParser.Parse(reader, node.GetFixer()));
				continue;
			}
			if (name == StringTable.Get(1247600740))
			{
				transformations.SetTertiary(ChildParser.Parse(reader, node.GetFixer()));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return transformations;
	}
	/// <summary>
	/// Reads layout properties. Label layouts are parsed from text, visibility flags come from
	/// attributes, and binning, statistics and subtotals come from their own readers.
	/// </summary>
	internal static void ReadDataPointProperties(FieldNode3 node, LayoutProperties properties)
	{
		WordsFieldReader reader = node.Reader();
		while (reader.MoveToNextChild(StringTable.Get(1247602605)))
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247600699))
			{
				properties.Set(LayoutProperty.ParentLabelLayout, ValueParser2.ParseParentLabelLayout(reader.ReadString(string.Empty)));
				continue;
			}
			if (name == StringTable.Get(1247600675))
			{
				properties.Set(LayoutProperty.RegionLabelLayout, ValueParser2.ParseRegionLabelLayout(reader.ReadString(string.Empty)));
				continue;
			}
			if (name == StringTable.Get(1247601212))
			{
				ReadDataPointFlags(reader, properties);
				continue;
			}
			// Aggregation is stored as true whenever its element is present; its content is not
			// read.
			if (name == StringTable.Get(1247602682))
			{
				properties.Set(LayoutProperty.Aggregation, true);
				continue;
			}
			if (name == StringTable.Get(1247602664))
			{
				properties.Set(LayoutProperty.Binning, ReadBinning(reader));
				continue;
			}
			if (name == StringTable.Get(1247600651))
			{
				properties.Set(LayoutProperty.Statistics, ValueParser2.ParseQuartileMethod(reader.GetAttribute(StringTable.Get(1247602618), string.Empty)));
				continue;
			}
			if (name == StringTable.Get(1247602650))
			{
				properties.Set(LayoutProperty.Subtotals, ReadIdList(reader));
				continue;
			}
			if (name == StringTable.Get(1247603485))
			{
				properties.Set(LayoutProperty.Extensions, ExtensionReader.Read(node));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
	}
	/// <summary>
	/// Sets up to five visibility flags from attributes on the current element, then returns the
	/// reader to the element so the caller's child loop can continue.
	/// </summary>
	private static void ReadDataPointFlags(WordsFieldReader reader, LayoutProperties properties)
	{
		while (reader.MoveToNextAttribute())
		{
			string name = reader.LocalName();
			if (name == StringTable.Get(1247602590))
			{
				properties.Set(LayoutProperty.ConnectorLines, reader.ReadBoolFromCurrent());
				continue;
			}
			if (name == StringTable.Get(1247602561))
			{
				properties.Set(LayoutProperty.MeanLine, reader.ReadBoolFromCurrent());
				continue;
			}
			if (name == StringTable.Get(1247602546))
			{
				properties.Set(LayoutProperty.MeanMarker, reader.ReadBoolFromCurrent());
				continue;
			}
			if (name == StringTable.Get(1247602529))
			{
				properties.Set(LayoutProperty.NonOutliers, reader.ReadBoolFromCurrent());
				continue;
			}
			if (name == StringTable.Get(1247602519))
			{
				properties.Set(LayoutProperty.Outliers, reader.ReadBoolFromCurrent());
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		reader.MoveToElement();
	}
	/// <summary>
	/// Reads binning: the interval closing side and the underflow and overflow boundaries come from
	/// attributes, and bin size (default 1) and bin count (default 6) come from children.
	/// </summary>
	private static BinningData ReadBinning(WordsFieldReader reader)
	{
		BinningData binning = new BinningData();
		string name;
		while (reader.MoveToNextAttribute())
		{
			name = reader.LocalName();
			if (name == StringTable.Get(1247602496))
			{
				binning.Set(BinningProperty.IntervalClosed, ValueParser2.ParseIntervalClosed(reader.AttributeValue()));
				continue;
			}
			// Underflow and overflow are written into the boundary objects the BinningData already
			// holds, so the cast assumes those slots contain BinBoundary values.
			if (name == StringTable.Get(1247602475))
			{
				ReadBoundValue(reader, (BinBoundary)binning.Get(BinningProperty.Underflow));
				continue;
			}
			if (name == StringTable.Get(1247103445))
			{
				ReadBoundValue(reader, (BinBoundary)binning.Get(BinningProperty.Overflow));
				continue;
			}
			DrawingMlHelper.AddUnexpectedWarning(reader);
		}
		reader.MoveToElement();
		while (reader.MoveToNextChild(StringTable.Get(1247602664)))
		{
			name = reader.LocalName();
			// When both size and count children appear, both are stored; which one applies is left
			// to the consumer.
			if (name == StringTable.Get(1247602459))
			{
				binning.Set(BinningProperty.BinSize, reader.ReadDouble(1d));
				continue;
			}
			if (name == StringTable.Get(1247602453))
			{
				binning.Set(BinningProperty.BinCount, reader.ReadInt32(6));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return binning;
	}
	/// <summary>
	/// Collects integer ids (default 0) from repeated children into a list, in document order, and
	/// returns an empty list when there are none.
	/// </summary>
	private static System.Collections.Generic.List<int> ReadIdList(WordsFieldReader reader)
	{
		System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
		while (reader.MoveToNextChild(StringTable.Get(1247602650)))
		{
			if (reader.LocalName() == StringTable.Get(1247604588))
			{
				ids.Add(reader.ReadInt32(0));
				continue;
			}
			DrawingMlHelper.FinishUnexpectedWarning(reader);
		}
		return ids;
	}
}
