/*
 * Writes a document's background shape. WriteBackground brackets the output with brdo calls,
 * writes the shape's ColorValue through FormatMargins, then passes the shape on. The Shape
 * overload nests the shape and its fewu() shape in brdo/brdp pairs with matching keys. The
 * ShapeBase overload writes VML through ShapeWriter3, and other shapes through bqv.
 */
using global::System;
using global::System.Drawing;
using global::System.Drawing.Drawing2D;
using ZenbeMex.Drawing;

internal static class BackgroundShapeWriter
{
	internal static void WriteBackground(WriteContext context)
	{
		Shape shape = context.bwty().bxbr.BackgroundShape;
		if (!Shape.femg(shape))
		{
			// If the shape fails Shape.femg, nothing is written, not even the outer brdo call.
			return;
		}
		DocumentWriter output = context.fazw();
		output.brdo(StringTable.cgza(1247643244));
		ColorValue value = (ColorValue)shape.ferh(385);
		if (value == null)
		{
			// Property 385 takes precedence; fevh().ajsn() is used only when that property is
			// unset.
			value = shape.fevh().ajsn();
		}
		output.brdp(StringTable.cgza(1247643217), DocumentWriter.FormatMargins(value));
		if (shape.fewu() != null && context.bluh() == ExportMode3.const_2)
		{
			WriteShapeElement(shape, context);
		}
		else
		{
			// Typing the argument as ShapeBase selects the single-shape overload, so no fewu()
			// wrapper is written.
			ShapeBase shapeBase = shape;
			WriteShapeElement(shapeBase, context);
		}
		output.brdo();
	}

	private static void WriteShapeElement(Shape shape, WriteContext context)
	{
		DocumentWriter output = context.fazw();
		output.brdo(StringTable.cgza(1247594015));
		output.brdo(StringTable.cgza(1247593974));
		output.eycp(StringTable.cgza(1247593958), WriteContext.fazo(shape));
		// The ShapeBase variable picks the same overload here; passing shape itself would call
		// this method again without end.
		ShapeBase shapeBase = shape;
		WriteShapeElement(shapeBase, context);
		output.brdp(StringTable.cgza(1247593974));
		output.brdo(StringTable.cgza(1247593905));
		WriteShapeElement(shape.fewu(), context);
		output.brdp(StringTable.cgza(1247593905));
		output.brdp(StringTable.cgza(1247594015));
	}

	private static void WriteShapeElement(ShapeBase shape, WriteContext context)
	{
		DocumentWriter output = context.fazw();
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
		{
			ShapeWriter3.WriteShape(shape, true, output, context);
			output.brdo();
		}
		else
		{
			bqv.akyn(shape, context);
			bqv.akyo(shape, context);
		}
	}
}
