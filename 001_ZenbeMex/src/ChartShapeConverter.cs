using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Contains helper methods for DOM chart conversion.
/// </summary>
/// <hide />
internal static class ChartShapeConverter
{
	#region Conversion

	/// <summary>
	/// Warnings are tagged with the ODT source; a null callback means the caller does not want
	/// warnings, so the message is dropped without error.
	/// </summary>
	internal static void Warn(IWarningCallback callback, WarningType type, string message)
	{
		if (callback == null)
			return;

		callback.Warning(new WarningInfo(type, WarningSource.Odt, message));
	}
	
	/// <summary>
	/// Creates a copy of a shape.
	/// </summary>
	internal static Shape CloneShapeProperties(Shape shape)
	{
		// The clone is always created as DrawingML, whatever the markup language of the source
		// shape.
		Shape clone = new Shape(shape.Document, ShapeMarkupLanguage.Dml);

		// Every attribute of the source shape is copied by key before the listed keys are removed,
		// so only those keys differ from the source.
		int index = 0;
		while (index < shape.GetShapeAttributes().Count())
		{
			int key = shape.GetShapeAttributes().KeyAt(index);
			clone.SetShapeAttribute(key, shape.GetShapeAttributes()[key]);
			++index;
		}

		// These keys are removed from the clone after copying, so the clone never carries them
		// even when the source shape does.
		DrawingDefaults attributes = clone.GetShapeAttributes();
		attributes.Remove(4116);
		attributes.Remove(4119);
		attributes.Remove(826);
		attributes.Remove(4118);
		attributes.Remove(4117);
		attributes.Remove(4112);
		attributes.Remove(4113);
		attributes.Remove(4114);
		attributes.Remove(4115);
		attributes.Remove(267);
		attributes.Remove(4155);

		return clone;
	}

	/// <summary>
	/// Converts a drawing shape to a chart element embedded by OLE. Returns null if the conversion fails.
	/// </summary>
	internal static ChartSeriesOptions ExtractOleDocument(Shape shape, Document document)
	{
		// Only OLE objects whose ProgId matches the expected chart ProgId are converted; any other
		// shape yields null rather than an exception.
		if (shape.OleFormat == null)
			return null;

		if (shape.OleFormat.ProgId != StringTable2.Lookup(-2076289770))
			return null;

		// This is an embedded chart COM object so get the chart stream and load it as a native chart.
		CompoundDocument compound = new CompoundDocument(shape.OleFormat.GetRawData().ToByteArray());
		// The raw OLE data is parsed as a compound file, and one named stream from its root
		// storage is loaded as a native chart.
		var storage = compound.GetRootStorage();
		return DocumentReader.LoadDocument((Stream)storage.OpenStream(StringTable2.Lookup(-2076812048)), null, document);
	}

	/// <summary>
	/// Convert a base chart axis to a drawing library chart axis.
	/// </summary>
	internal static ZenbeMex.Drawing.Charts.ChartAxis GetChartAxis(ChartContext context, AttributeKind kind)
	{
		// An axis kind with no index in the axis map yields null, so callers must handle a chart
		// that lacks that axis.
		if (context.GetAxisMap().GetAxisIndex(kind) == null)
			return null;

		return context.GetChart().GetAxis((int)context.GetAxisMap().GetAxisIndex(kind));
	}

	/// <summary>
	/// Applies font properties to a text format.
	/// </summary>
	internal static void ApplySeriesStyle(FontProperties font, TextFormat format)
	{
		if (font == null || format == null)
			return;

		// The ASCII font state is replaced with a fresh one before the font name is set, so no
		// earlier state carries over.
		format.AsciiFormat(new CloneableState());

		format.AsciiFormat().SetText(font.GetFontName());
		format.IsBold(font.GetBold().ToBool());
		format.IsItalic(font.GetItalic().ToBool());
		format.FontSize(font.GetFontSize());

		// Apply the color if it is not empty.
		if (font.GetColor() != ColorValue2.Empty)
			format.Theme(ColorConverter4.FromColor(font.GetColor()));

		// An empty back colour falls back to white, so the frame always gets a solid fill.
		format.Frame(new ShadingNode(ColorConverter4.FromColor((font.GetBackColor().IsEmpty() ? ColorValue2.White : font.GetBackColor()))));
		// The shadow size is scaled by 50 before it becomes a border width; for example a shadow
		// size of 2 gives 100.
		format.Shadow(new BorderFormat(font.GetShadowSize() * 50));
	}

	internal static void WriteSeriesFormat(ElementWrapper element, AttributeValue value, bool is3D)
	{
		if (element == null)
			return;

		// Fill is applied before line; either format can be null when the element has no
		// properties.
		value.Apply(GetFillFormat(element));
		value.Apply(GetLineFormat(element, is3D));
	}

	/// <summary>
	/// Overload for charts that are not 3D.
	/// </summary>
	internal static void WriteSeriesFormat(ElementWrapper element, AttributeValue value)
	{
		WriteSeriesFormat(element, value, false);
	}

	/// <summary>
	/// Line, radar and scatter charts report no axis support; every other kind, including any added
	/// later, reports support.
	/// </summary>
	internal static bool IsAxisSupported(ChartKind kind)
	{
		switch (kind)
		{
			case ChartKind.Line:
			case ChartKind.Radar:
			case ChartKind.Scatter:
				return false;

			default:
				return true;
		}
	}

	/// <summary>
	/// Converts the render shape type of a base chart to an enum in the ODF types enum.
	/// </summary>
	internal static ChoiceSetSixteen ToShapeGeometry(ShapeKind kind)
	{
		// Unknown shape kinds fall back to a box, the same as a cuboid.
		switch (kind)
		{
			case ShapeKind.Cuboid:
				return ChoiceSetSixteen.Box;
			case ShapeKind.Cone:
				return ChoiceSetSixteen.Cone;
			case ShapeKind.Cylinder:
				return ChoiceSetSixteen.Cylinder;
			case ShapeKind.Pyramid:
				return ChoiceSetSixteen.Pyramid;

			default:
				return ChoiceSetSixteen.Box;
		}
	}

	/// <summary>
	/// Gets the axis tick label position.
	/// </summary>
	internal static AxisTickLabelPosition GetTickLabelPosition(LinkedObject link, IWarningCallback callback)
	{
		// Only the first linked item is consumed. Any position that is present becomes NextToAxis
		// with a minor-loss warning, because the source position is not carried over.
		if (!link.Items().HasNext())
			return AxisTickLabelPosition.None;

		link.Items().Next();
		Warn(callback, WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076309462));
		return AxisTickLabelPosition.NextToAxis;
	}

	/// <summary>
	/// Converts ODT marker symbol to DOM marker symbol.
	/// </summary>
	internal static MarkerSymbol ToMarkerSymbol(FillMode3 symbol)
	{
		// Markers with no DOM equivalent (arrows, bow tie, hourglass, asterisk, vertical bar) map
		// to Default; values outside the enum map to None.
		switch (symbol)
		{
			case FillMode3.Square:
				return MarkerSymbol.Square;
			case FillMode3.Diamond:
				return MarkerSymbol.Diamond;
			case FillMode3.ArrowDown:
				return MarkerSymbol.Default;
			case FillMode3.ArrowUp:
				return MarkerSymbol.Default;
			case FillMode3.ArrowRight:
				return MarkerSymbol.Default;
			case FillMode3.ArrowLeft:
				return MarkerSymbol.Default;
			case FillMode3.BowTie:
				return MarkerSymbol.Default;
			case FillMode3.Hourglass:
				return MarkerSymbol.Default;
			case FillMode3.Circle:
				return MarkerSymbol.Circle;
			case FillMode3.Star:
				return MarkerSymbol.Star;
			case FillMode3.X:
				return MarkerSymbol.X;
			case FillMode3.Plus:
				return MarkerSymbol.Plus;
			case FillMode3.Asterisk:
				return MarkerSymbol.Default;
			case FillMode3.HorizontalBar:
				return MarkerSymbol.Dash;
			case FillMode3.VerticalBar:
				return MarkerSymbol.Default;
			default:
				return MarkerSymbol.None;
		}
	}

	/// <summary>
	/// Converts chart types between ODT and drawing library chart types.
	/// </summary>
	internal static ZenbeMex.Drawing.Charts.ChartType ToChartType(ChartKind kind, DrawingPropertyReader reader, IWarningCallback callback)
	{
		switch (kind)
		{
			case ChartKind.Area:
				// For each kind that has a 3D variant, IsLinked selects the 3D chart type.
				if (!reader.IsLinked())
					return ZenbeMex.Drawing.Charts.ChartType.Area;
				
				return ZenbeMex.Drawing.Charts.ChartType.Area3D;

			case ChartKind.Bar:
				// For bar charts, IsDecorative picks horizontal bars over columns. For 3D columns,
				// IsSelected picks plain Column3D over clustered.
				if (reader.IsDecorative())
				{
					if (!reader.IsLinked())
						return ZenbeMex.Drawing.Charts.ChartType.Bar;
					
					return ZenbeMex.Drawing.Charts.ChartType.Bar3D;
				}
				
				if (!reader.IsLinked())
					return ZenbeMex.Drawing.Charts.ChartType.Column;

				if (!reader.IsSelected())
					return ZenbeMex.Drawing.Charts.ChartType.Column3DClustered;

				return ZenbeMex.Drawing.Charts.ChartType.Column3D;

			case ChartKind.Bubble:
				return ZenbeMex.Drawing.Charts.ChartType.Bubble;

			case ChartKind.Pie:
				if (!reader.IsLinked())
					return ZenbeMex.Drawing.Charts.ChartType.Pie;
				
				return ZenbeMex.Drawing.Charts.ChartType.Pie3D;

			case ChartKind.FilledRadar:
			case ChartKind.Radar:
				return ZenbeMex.Drawing.Charts.ChartType.Radar;

			case ChartKind.Line:
				if (!reader.IsLinked())
					return ZenbeMex.Drawing.Charts.ChartType.Line;
				
				return ZenbeMex.Drawing.Charts.ChartType.Line3D;

			case ChartKind.Ring:
				return ZenbeMex.Drawing.Charts.ChartType.Doughnut;

			case ChartKind.Scatter:
				return ZenbeMex.Drawing.Charts.ChartType.Scatter;

			case ChartKind.Stock:
				return ZenbeMex.Drawing.Charts.ChartType.Stock;

			case ChartKind.Surface:
				if (!reader.IsLinked())
					return ZenbeMex.Drawing.Charts.ChartType.Surface;
				
				return ZenbeMex.Drawing.Charts.ChartType.Surface3D;

			case ChartKind.Gantt:
				// Gantt charts have no counterpart, so they become columns with a major-loss
				// warning.
				Warn(callback, WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076309383));
				return ZenbeMex.Drawing.Charts.ChartType.Column;

			default:
				// Any kind not listed throws, so adding a chart kind requires a case here.
				throw new ArgumentException(StringTable2.Lookup(-2076765213));
		}
	}

	/// <summary>
	/// Converts odt legend position to drawing library chart legend position.
	/// </summary>
	/// <param name="kind">Position of legend in ODT chart.</param>
	/// <param name="callback">Callback for warnings raised in this method.</param>
	/// <returns>Position of legend in drawing library chart.</returns>
	internal static ZenbeMex.Drawing.Charts.LegendPosition ToLegendPosition(LegendKind kind, IWarningCallback callback)
	{
		switch (kind)
		{
			case LegendKind.TopEnd:
				return ZenbeMex.Drawing.Charts.LegendPosition.TopRight;

			case LegendKind.Top:
			case LegendKind.TopStart:
				return ZenbeMex.Drawing.Charts.LegendPosition.Top;

			case LegendKind.End:
				return ZenbeMex.Drawing.Charts.LegendPosition.Right;

			case LegendKind.Start:
				return ZenbeMex.Drawing.Charts.LegendPosition.Left;

			// A legend of kind None is still placed on the right rather than hidden.
			case LegendKind.None:
				return ZenbeMex.Drawing.Charts.LegendPosition.Right;

			default:
				// Unmapped legend kinds go to the bottom with a minor-loss warning.
				Warn(callback, WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076309333));
				return ZenbeMex.Drawing.Charts.LegendPosition.Bottom;
		}
	}

	/// <summary>
	/// Converts ODT data label position to a drawing library data label postion.
	/// </summary>
	/// <param name="placement">Data label position.</param>
	/// <param name="kind">ODT chart type.</param>
	/// <param name="callback">Callback that gets informed of any data loss.</param>
	/// <returns>Data label position.</returns>
	internal static ZenbeMex.Drawing.Charts.ChartDataLabelPosition ToDataLabelPosition(LabelPlacement placement, OpaqueKind kind, IWarningCallback callback)
	{
		// Placements not matched below keep this invalid marker value, which validation also
		// returns for positions the chart type does not accept.
		ZenbeMex.Drawing.Charts.ChartDataLabelPosition position = (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)(-1); // Invalid value

		switch (placement)
		{
			case LabelPlacement.AvoidOverlap:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.BestFit;
				break;
			case LabelPlacement.Center:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Center;
				break;
			case LabelPlacement.Top:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Above;
				break;
			case LabelPlacement.TopRight:
			case LabelPlacement.Right:
			// TopLeft is mapped to Right, along with TopRight and Right.
			case LabelPlacement.TopLeft:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Right;
				break;
			case LabelPlacement.BottomRight:
			case LabelPlacement.Bottom:
			case LabelPlacement.BottomLeft:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Below;
				break;
			case LabelPlacement.Left:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Left;
				break;
			case LabelPlacement.Inside:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideEnd;
				break;
			case LabelPlacement.Outside:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.OutsideEnd;
				break;
			case LabelPlacement.NearOrigin:
				position = ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideBase;
				break;
		}

		return ValidateDataLabelPosition(position, kind, callback);
	}

	/// <summary>
	/// Checks the new position data label position against the rules of IsValidPosition
	/// to give instant warning and conversion for positions
	/// with mismatched combinations of chart type and points.
	/// </summary>
	/// <param name="position">Data label position.</param>
	/// <param name="kind">ODT chart type.</param>
	/// <param name="callback">Callback that gets informed of any data loss.</param>
	/// <returns>Data label position.</returns>
	internal static ZenbeMex.Drawing.Charts.ChartDataLabelPosition ValidateDataLabelPosition(ZenbeMex.Drawing.Charts.ChartDataLabelPosition position, OpaqueKind kind, IWarningCallback callback)
	{
		// Each chart family checks the position against one series type. Chart types not listed
		// get a warning and the invalid marker.
		switch (kind)
		{
			case OpaqueKind.Bar:
			case OpaqueKind.Column:
				return ValidateBarLabelPosition(position);
			case OpaqueKind.Area:
			case OpaqueKind.Line:
			case OpaqueKind.Scatter:
			case OpaqueKind.Bubble:
			case OpaqueKind.Radar:
			case OpaqueKind.Stock:
			case OpaqueKind.Surface:
				return ValidateScatterLabelPosition(position);
			case OpaqueKind.Pie:
			case OpaqueKind.Pie3D:
			case OpaqueKind.Doughnut:
			case OpaqueKind.PieOfPie:
				return ValidatePieLabelPosition(position);
			default:
				Warn(callback, WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076308705));
				return (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)(-1);
		}
	}

	private static ZenbeMex.Drawing.Charts.ChartDataLabelPosition ValidatePieLabelPosition(ZenbeMex.Drawing.Charts.ChartDataLabelPosition position)
	{
		// Returns the position unchanged when pie series accept it, otherwise the invalid marker.
		if (!DictionaryHelper.IsValidPosition(ZenbeMex.Drawing.Charts.ChartSeriesType.Pie, position))
			return (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)(-1); // Invalid value
		return position;
	}

	private static ZenbeMex.Drawing.Charts.ChartDataLabelPosition ValidateScatterLabelPosition(ZenbeMex.Drawing.Charts.ChartDataLabelPosition position)
	{
		if (!DictionaryHelper.IsValidPosition(ZenbeMex.Drawing.Charts.ChartSeriesType.Scatter, position))
			return (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)(-1); // Invalid value
		return position;
	}

	private static ZenbeMex.Drawing.Charts.ChartDataLabelPosition ValidateBarLabelPosition(ZenbeMex.Drawing.Charts.ChartDataLabelPosition position)
	{
		if (!DictionaryHelper.IsValidPosition(ZenbeMex.Drawing.Charts.ChartSeriesType.Bar, position))
			return (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)(-1); // Invalid value
		return position;
	}

	/// <summary>
	/// Null means the element has no properties or no background colour; the automatic fill is
	/// returned when no fill flag is set.
	/// </summary>
	private static FillStyle3 GetFillFormat(ElementWrapper element)
	{
		// Start with an autocolor fill.
		DefaultFillFormat2 fill = new DefaultFillFormat2();

		if (element.GetProperties() == null)
			return null;

		// Look for any overriding fill style props from the table, and replace the default autocolor fill if they exist.
		if (!(bool)element.GetProperties().GetValueOrDefault(443))
		{
			// Automatic fill format if we didn't find a fill type property.
			return fill;
		}

		// Solid fill is used only when flag 443 is set and colour 385 is present.
		ColorValue2 color = (ColorValue2)element.GetProperties().GetValue(385);
		if (color == null)
			return null;

		// Make a solid fill with the background color attribute as the color.
		return new ShadingNode(ColorConverter4.FromColor(color));
	}

	/// <summary>
	/// Gets the drawing object line for ODT chart background drawing object and legends.
	/// </summary>
	/// <param name="element">ODT properties to convert.</param>
	/// <param name="is3D">That we are on a 3D chart.</param>
	/// <returns>Line format.</returns>
	private static LineFormat GetLineFormat(ElementWrapper element, bool is3D)
	{
		// When there are no properties, the color flag is unset, or a 2D chart has no line keys,
		// the result is an automatic line.
		if (element.GetProperties() == null)
			return GetDefaultLineFormat();

		// Automatic/Default line format if we didn't find a color attibute.
		if (!(bool)element.GetProperties().GetValueOrDefault(508))
			return GetDefaultLineFormat();

		// If there are no line properties and this is not a 3D chart, we show an automatic line.
		if (!HasLineProperties(element) && !is3D)
			return GetDefaultLineFormat();

		ColorConverter4 color = ColorConverter4.FromColor((ColorValue2)element.GetProperties().GetValueOrDefault(448));
		// A factor of exactly 1.0 is skipped, so an unchanged colour is not recomputed.
		object factorValue = element.GetProperties().GetValue(449);
		if (factorValue != null)
		{
			double factor = UnitConverter.ToFactor((int)factorValue);
			if (!MathUtil.AreEqual(factor, 1.0))
				ColorConverter4.ApplyFactor(color, factor);
		}

		// Convert existing/added line props.
		LineFormat line = new LineFormat();
		line.SetFill(new ShadingNode(color));
		// Width and style are taken from the properties' defaults when they are not set
		// explicitly.
		line.SetWidth((double)(int)element.GetProperties().GetValueOrDefault(459));
		line.SetStyle((ShapeLineStyle)element.GetProperties().GetValueOrDefault(461));

		return line;
	}

	/// <summary>
	/// Get the default line format for ODT chart background drawing object and legends.
	/// </summary>
	/// <returns>Line with an automatic fill.</returns>
	private static LineFormat GetDefaultLineFormat()
	{
		LineFormat line = new LineFormat();
		line.SetFill(new DefaultFillFormat2());
		return line;
	}

	private static bool HasLineProperties(ElementWrapper element)
	{
		DrawingDefaults properties = element.GetProperties();
		// True when any one of these line-related keys is present; false for null properties.
		return properties != null && properties.ContainsAnyKey(new int[] { 459, 448, 449, 462, 471 });
	}

	#endregion
}
