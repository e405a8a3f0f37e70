/*
 * Writes the opening markup for a diagram or chart shape. It picks the element name and prefix
 * from the shape's kind, whether the export mode is strict, and the kind of its top-level ancestor
 * shape. Annotate leaves its outer element open, so ClearAnnotation must be called afterwards to
 * close it. WriteShapeTag writes a complete inner element holding the shape, text, report, chart
 * and effect data.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapeAnnotator
{
	internal static void Annotate(ShapeBase shape, WriteContext context)
	{
		ShapeAdapter adapter = shape.GetAdapter();
		CellState2 kind = adapter.ResolveKind();
		switch (kind)
		{
			case CellState2.Diagram:
			case CellState2.Chart:
				string name = StringTable.GetString(1247024265);
				string prefix = StringTable.GetString(1247250053);
				bool strict = context.GetWarningInfo() == ExportMode3.Strict;
				ShapeBase topShape = GetTopLevelShape(shape);
				// When the climb finds no top-level shape, because a parent is neither a shape nor
				// a group, the shape's own kind is used instead.
				CellState2 topKind = topShape != null ? topShape.GetAdapter().ResolveKind() : kind;
				// Only Chart reaches this branch, and it changes both the prefix and the name.
				if (kind != CellState2.Diagram)
				{
					prefix = StringTable.GetString(1247250085);
					name = strict ? StringTable.GetString(1247594313) : StringTable.GetString(1247588316);
				}
				// A top-level Canvas or Chart ancestor overrides the name even for a Diagram
				// shape.
				if (topKind == CellState2.Canvas || topKind == CellState2.Chart)
					name = strict ? StringTable.GetString(1247594313) : StringTable.GetString(1247588316);

				string tag = string.Format(StringTable.GetString(1247188995), name, prefix);
				ShapeGroupData group = (ShapeGroupData)(object)adapter;
				ElementWriter4 writer = context.GetWriter();
				writer.WriteStartElement(tag);
				if (kind == CellState2.Chart)
					writer.WriteAttribute(StringTable.GetString(1247588237), ErrorMessages3.GetMessage(CellState2.Chart, strict));
				WordMlWriter.WriteElement(name, adapter, context);
				WriteShapeTag(name, (PageElement)group, context);
				return;
		}
		// Any kind other than Diagram or Chart reaches this throw.
		throw new ArgumentException(StringTable.GetString(1247251436));
	}

	internal static void ClearAnnotation(WriteContext context)
	{
		context.GetWriter().WriteEndElement();
	}

	private static ShapeBase GetTopLevelShape(ShapeBase shape)
	{
		// Climbs parent by parent until it finds a top-level shape.
		if (shape.IsTopLevel)
			return shape;
		if (shape.ParentNode.NodeType != NodeType.Shape && shape.ParentNode.NodeType != NodeType.GroupShape)
			return null;
		return GetTopLevelShape((ShapeBase)shape.ParentNode);
	}

	internal static void WriteShapeTag(string name, PageElement element, WriteContext context)
	{
		ElementWriter4 writer = context.GetWriter();
		string tag = string.Format(StringTable.GetString(1247588221), name);
		writer.WriteStartElement(tag);
		// Passes the formatted fill type together with the formatted Solid fill type.
		if (element.ResolveKind() == CellState2.Chart || element.ResolveKind() == CellState2.Diagram)
			writer.WriteAttribute(StringTable.GetString(1247600292), DrawingEnumConverter.FormatFillType(((ShapeGroupData)(object)element).GetFillType()), DrawingEnumConverter.FormatFillType(WeightKind2.Solid));
		ShapeXmlWriter.WriteShape(element.GetShapeData(), context);
		DocumentXmlWriter2.WriteNode(element.GetTextData(), context, false);
		ReportWriter5.WriteElement(element.GetReportData(), context, false);
		ChartFormatWriter.WriteChartGroup(element.GetChartData(), context, false);
		DrawingWriter.WriteItems(element.GetEffectList(), context);
		writer.WriteEndElement(tag);
	}
}
