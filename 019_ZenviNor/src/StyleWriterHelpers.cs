/// <summary>
/// Writes stroke and fill styling for a shape group as XML elements and attributes. WriteTextRuns
/// opens one Shape element per line from TextLineCollector, closing the previous one first but
/// leaving the last one open for the caller, for example FinishWriting. It returns false as soon as
/// a line is empty or equals "Shape", which can happen after earlier elements were written. The pen
/// width is scaled by the transform as the distance between the transformed points (0,0) and
/// (0,width). WriteCapStyle and WriteCapStyleOfNode write a solid color, or black for other brush
/// kinds, as a link attribute when the context is active, and otherwise a nested element drawn by
/// BrushRenderer.
/// </summary>
internal static class StyleWriterHelpers
{
	internal static bool WriteTextRuns(AttributeWriter2 writer, ExportContext context, ShapeGroup shape, Transform2 transform)
	{
		TextLineCollector collector = new TextLineCollector();
		bool started = false;
		foreach (string item in collector.CollectLines(shape, transform))
		{
			if (!BinaryUtil.IsNonEmpty(item) || item == "Shape")
			{
				return false;
			}
			if (started)
			{
				writer.WriteEndElement();
			}
			writer.WriteStartElement("Shape");
			started = true;
			if (shape.GetExtendedData() != null)
			{
				foreach (LabelPair pair in shape.GetExtendedData())
				{
					if (pair.GetFirst() != "shapeStyle")
					{
						continue;
					}
					writer.WriteAttribute(pair.GetFirst(), pair.GetSecond());
				}
			}
			if (shape.__n09ddfa621a3ff899c84a3726() != null)
			{
				double num = shape.__n09ddfa621a3ff899c84a3726().GetWidth();
				if (transform != null)
				{
					Vector3D2 p = new Vector3D2(0.0, 0.0);
					Vector3D2 p2 = new Vector3D2(0.0, num);
					p = transform.ayod(p);
					p2 = transform.ayod(p2);
					num = Vector3D2.Magnitude(p2 - p);
				}
				writer.WriteAttribute("strokeWidth", num);
				writer.WriteAttribute("strokeLinecap", EnumNames.GetLineJoinName(shape.__n09ddfa621a3ff899c84a3726().GetCustomEndCap()));
				if (shape.__n09ddfa621a3ff899c84a3726().GetCustomEndCap() == LineJoinStyle.Miter || shape.__n09ddfa621a3ff899c84a3726().GetCustomEndCap() == LineJoinStyle.MiterClipped)
				{
					writer.WriteAttribute("strokeLinejoin", shape.__n09ddfa621a3ff899c84a3726().GetMiterLimit());
				}
				writer.WriteAttribute("strokeOpacity", EnumNames.GetLineCapName(shape.__n09ddfa621a3ff899c84a3726().GetStartCap()));
				writer.WriteAttribute("fill", EnumNames.GetLineCapName(shape.__n09ddfa621a3ff899c84a3726().GetEndCap()));
				if (shape.__n09ddfa621a3ff899c84a3726().GetDashStyle() != 0)
				{
					writer.WriteAttribute("component-transfer", shape.__n09ddfa621a3ff899c84a3726().GetAlignment());
					writer.WriteAttribute("tableValues", EnumNames.GetArrowCapName(shape.__n09ddfa621a3ff899c84a3726().GetPen()));
					writer.WriteAttribute("points", FormatDashPattern(shape.__n09ddfa621a3ff899c84a3726().GetDashPattern()));
				}
			}
			if (shape.GetCurrent() != null)
			{
				writer.WriteAttribute("lineweight", shape.GetCurrent());
			}
			writer.WriteAttribute("linetype", item);
			if (shape.__n85d7affde94dbc39d11de3a6() != null)
			{
				string[] array = collector.CollectLines(shape.__n85d7affde94dbc39d11de3a6(), null);
				if (array.Length != 0)
				{
					writer.WriteAttribute("ltypeshapefile", array[0]);
				}
			}
			if (shape.GetPaint() != null)
			{
				WriteCapStyle(writer, context, new PenSettings(shape.GetPaint()));
			}
			else if (shape.__n09ddfa621a3ff899c84a3726() != null)
			{
				WriteCapStyle(writer, context, shape.__n09ddfa621a3ff899c84a3726());
			}
		}
		return true;
	}

	internal static void FinishWriting(XmlEmitter emitter)
	{
		emitter.WriteEndElement();
	}

	private static string FormatDashPattern(float[] pattern)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < pattern.Length; i++)
		{
			stringBuilder.Append(TextConversion.FormatFloatClamped(pattern[i]));
			if (i < pattern.Length - 1)
			{
				stringBuilder.Append(' ');
			}
		}
		return stringBuilder.ToString();
	}

	internal static void WriteCapStyle(AttributeWriter2 writer, ExportContext context, PenSettings pen)
	{
		if (context.IsActive())
		{
			switch (pen.GetPath().GetKind())
			{
			case BrushType3.Solid:
				writer.WriteAttribute("href", ((SolidFill)pen.GetPath()).GetShape());
				break;
			default:
				writer.WriteAttribute("href", ArgbColor3.Black);
				break;
			}
			return;
		}
		writer.WriteStartElement("a");
		BrushRenderer.DrawShape(writer, context, pen.GetPath());
		writer.WriteEndElement();
	}

	internal static void WriteCapStyleOfNode(AttributeWriter2 writer, ExportContext context, Brush3 brush)
	{
		if (context.IsActive())
		{
			switch (brush.GetKind())
			{
			case BrushType3.Solid:
				writer.WriteAttribute("xlink:href", ((SolidFill)brush).GetShape());
				break;
			default:
				writer.WriteAttribute("xlink:href", ArgbColor3.Black);
				break;
			}
			return;
		}
		writer.WriteStartElement("image");
		BrushRenderer.DrawShape(writer, context, brush);
		writer.WriteEndElement();
	}
}
