/*
 * Writes the save options' background shape through the context's XmlWriter: a looked-up name,
 * then a color value, then the shape. When the shape's fepy() result is non-null and the context
 * reports CompatMode.Word2010, the shape is written twice inside a wrapper, itself first and the
 * fepy() shape second.
 */
using ZenbeMex.Drawing;

internal static class ShapeBackgroundWriter
{
	internal static void WriteBackground(ChartContext3 context)
	{
		Shape backgroundShape = context.GetSaveOptions().dgjf.BackgroundShape;
		if (!Shape.fefk(backgroundShape))
		{
			// Nothing is written when the fefk check fails.
			return;
		}
		XmlWriter writer = context.clni();
		writer.efsg(StringTable2.Lookup(-2076401584));
		ColorValue2 color = (ColorValue2)backgroundShape.fekl(385);
		if (color == null)
		{
			// Property 385 takes precedence, and only when it is null does the color come from
			// feol().aqur().
			color = backgroundShape.feol().aqur();
		}
		writer.efsh(StringTable2.Lookup(-2076401595), XmlWriter.FormatColor(color));
		if (backgroundShape.fepy() != null && context.afca() == CompatMode.Word2010)
		{
			ShapeBackgroundWriter.WriteAlternateContent(backgroundShape, context);
		}
		else
		{
			ShapeBackgroundWriter.WriteShape(backgroundShape, context);
		}
		writer.efsg();
	}

	private static void WriteAlternateContent(Shape shape, ChartContext3 context)
	{
		XmlWriter writer = context.clni();
		writer.efsg(StringTable2.Lookup(-2076319613));
		writer.efsg(StringTable2.Lookup(-2076319526));
		writer.cmvb(StringTable2.Lookup(-2076319542), ChartContext3.clmz(shape));
		ShapeBackgroundWriter.WriteShape(shape, context);
		writer.efsh(StringTable2.Lookup(-2076319526));
		writer.efsg(StringTable2.Lookup(-2076319515));
		ShapeBackgroundWriter.WriteShape(shape.fepy(), context);
		writer.efsh(StringTable2.Lookup(-2076319515));
		writer.efsh(StringTable2.Lookup(-2076319613));
	}

	private static void WriteShape(ShapeBase shape, ChartContext3 context)
	{
		XmlWriter writer = context.clni();
		// VML shapes go through VmlShapeWriter plus one more writer call; all other shapes go
		// through the two ShapeLayoutWriter steps in order.
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
		{
			VmlShapeWriter.dbte(shape, true, writer, context);
			writer.efsg();
			return;
		}
		ShapeLayoutWriter.bexk(shape, context);
		ShapeLayoutWriter.bexl(shape, context);
	}
}
