/*
 * Copies border settings from a gJa source onto single borders, paragraph borders or shapes. Each
 * side is fetched with THa.l(source, side, false) and skipped whenever J() returns true. Shapes
 * take one of two paths chosen by markup language: VML gets a new Border per side stored as a
 * shape attribute, while other shapes use only the top border, which drives the stroke.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class BorderApplier
{
	internal static void ApplyBorder(gJa source, BorderType borderType, Border border)
	{
		THa sourceBorder = THa.l(source, borderType, false);
		if (sourceBorder.J())
		{
			return;
		}
		sourceBorder.s(border);
	}

	internal static void ApplyParagraphBorders(gJa source, ParagraphFormat format)
	{
		THa leftBorder = THa.l(source, BorderType.Left, false);
		if (!leftBorder.J())
		{
			leftBorder.s(format.Borders.Left);
		}
		THa rightBorder = THa.l(source, BorderType.Right, false);
		if (!rightBorder.J())
		{
			rightBorder.s(format.Borders.Right);
		}
		THa topBorder = THa.l(source, BorderType.Top, false);
		if (!topBorder.J())
		{
			topBorder.s(format.Borders.Top);
		}
		THa bottomBorder = THa.l(source, BorderType.Bottom, false);
		if (!bottomBorder.J())
		{
			bottomBorder.s(format.Borders.Bottom);
		}
	}

	internal static void ApplyShapeBorders(gJa source, Shape shape)
	{
		if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
		{
			BorderApplier.ApplyVmlBorders(source, shape);
			return;
		}
		BorderApplier.ApplyDmlBorder(source, shape);
	}

	private static void ApplyVmlBorders(gJa source, Shape shape)
	{
		// Each side goes to its own shape attribute key, and a side that is skipped leaves its
		// attribute as it was.
		BorderApplier.ApplyVmlBorder(source, shape, BorderType.Top, 4106);
		BorderApplier.ApplyVmlBorder(source, shape, BorderType.Right, 4109);
		BorderApplier.ApplyVmlBorder(source, shape, BorderType.Bottom, 4108);
		BorderApplier.ApplyVmlBorder(source, shape, BorderType.Left, 4107);
	}

	private static void ApplyVmlBorder(gJa source, Shape shape, BorderType borderType, int attrKey)
	{
		THa sourceBorder = THa.l(source, borderType, false);
		if (sourceBorder.J())
		{
			return;
		}
		// A new Border is filled for each side and then handed to SetShapeAttr under that side's
		// key.
		Border border = new Border();
		sourceBorder.s(border);
		shape.SetShapeAttr(attrKey, border);
	}

	private static void ApplyDmlBorder(gJa source, Shape shape)
	{
		// Only the top border is read for DML shapes, and it is copied into the shape's Stroke.
		THa sourceBorder = THa.l(source, BorderType.Top, false);
		if (sourceBorder.J())
		{
			return;
		}
		sourceBorder.t(shape.Stroke);
		// When the stroke ends up off, the four attributes below are left unchanged.
		if (!shape.Stroke.On)
		{
			return;
		}
		rca shapeAttrs = shape.kd();
		int firstInset = (int)shapeAttrs.f(4143);
		int secondInset = (int)shapeAttrs.f(4145);
		int thirdInset = (int)shapeAttrs.f(4144);
		int fourthInset = (int)shapeAttrs.f(4146);
		// The same stroke-derived amount is added to each of the four attributes; for example,
		// values 10, 20, 30 and 40 with an amount of 5 become 15, 25, 35 and 45.
		int strokeWeight = Ag.R(shape.Stroke.Weight);
		shapeAttrs.h(4143, firstInset + strokeWeight);
		shapeAttrs.h(4145, secondInset + strokeWeight);
		shapeAttrs.h(4144, thirdInset + strokeWeight);
		shapeAttrs.h(4146, fourthInset + strokeWeight);
	}
}
