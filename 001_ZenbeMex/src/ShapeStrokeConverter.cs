/*
 * Turns a shape's stroke properties into a LineFormat and puts that format on the shape.
 * BuildLineFormat reads numbered properties through fekn and sends inline images to a border-based
 * path. Otherwise it sets style, caps, arrows, joins, miter limit and dash only when the shape is
 * anchored, not an image, or property 508 is set. ApplyLineFormat then either stores the format as
 * an Extension record on feqe() and applies a blank one, or writes a locked text frame's Pen,
 * before ApplyToShape assigns the format.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeStrokeConverter
{
	internal static LineFormat BuildLineFormat(IShapeFlags logicalParentShape, ShapeBase shapeToApply)
	{
		ShapeBase parentShape = logicalParentShape.GetShape();
		// Inline images skip the property path and take their outline from the Border property
		// instead.
		if (parentShape.IsImage && parentShape.IsInline)
			return BuildInlineImageLineFormat(logicalParentShape, shapeToApply);

		LineFormat lineFormat = new LineFormat();
		// If the condition below fails, the result keeps this default fill and no other settings.
		FillStyle3 outlineFill = new DefaultFillFormat2();
		if (logicalParentShape.IsAnchored() || !parentShape.IsImage || (bool)logicalParentShape.GetShape().fekn(508))
		{
			outlineFill = CreateOutlineFill(logicalParentShape, shapeToApply);
			// fekn returns object; the inner (int) unboxes and the outer cast widens, since
			// unboxing a boxed int straight to double would throw.
			lineFormat.arhl((double)(int) parentShape.fekn(459));
			lineFormat.arhl((ShapeLineStyle) parentShape.fekn(461));
			lineFormat.arhl((bool) parentShape.fekn(505));
			lineFormat.arhn((EndCap) parentShape.fekn(471));
			// Hidden shapes get no arrow settings.
			if (!logicalParentShape.IsHidden())
				ApplyArrows(logicalParentShape, lineFormat);
			JoinStyle joinStyle = (JoinStyle) parentShape.fekn(470);
			lineFormat.arhl(joinStyle);
			ShapeType shapeType = parentShape.ShapeType;
			// Without property 460, rounded rectangles, ellipses and lines are forced to a round
			// join regardless of property 470.
			if (!parentShape.fepd().bfvz(460))
			{
				if (shapeType == ShapeType.RoundRectangle || shapeType == ShapeType.Ellipse || shapeType == ShapeType.Line)
					lineFormat.arhl(JoinStyle.Round);
			}
			if (lineFormat.arip() == JoinStyle.Miter)
			{
				// Limit stays 8 unless property 460 is present, in which case its int value goes
				// through UnitConverter.dpsh.
				double miterLimit = 8;
				if (parentShape.fepd().bfvz(460))
					miterLimit = UnitConverter.dpsh((int) parentShape.fepd()[460]);
				lineFormat.arhn(miterLimit);
			}
			DashStrokeStyle dashPattern = new DashStrokeStyle();
			dashPattern.SetDashStyle((DashStyle) parentShape.fekn(462));
			lineFormat.arhl((ChoiceValue) dashPattern);
		}
		lineFormat.arhn(outlineFill);
		return lineFormat;
	}

	internal static void WriteRecord(IListHolder record, LineFormat lineFormat)
	{
		Extension extension = new Extension(StringTable2.Lookup(-2076314239), null);
		extension.cvpm(lineFormat);
		ShapeFormatConverter.AddToResourceMap((IStyleSet) record, extension);
	}

	internal static void ApplyLineFormat(LineFormat lineFormat, ShapeBase shapeToApply, IShapeFlags logicalParentShape)
	{
		// Anchored or non-image shapes with property 508 false get the format as an Extension
		// record, while the shape itself receives an empty LineFormat with only a default fill.
		if ((logicalParentShape.IsAnchored() || !logicalParentShape.GetShape().IsImage) && !(bool) logicalParentShape.GetShape().fekn(508))
		{
			WriteRecord((IListHolder) shapeToApply.feqe(), lineFormat);
			lineFormat = new LineFormat();
			lineFormat.arhn(new DefaultFillFormat2());
		}
		else if (logicalParentShape.IsLocked())
		{
			// Only a TextFrameShape behind feqe() gets its Pen written; other locked shapes just
			// receive lineFormat.
			TextFrameShape textFrame = shapeToApply.feqe() as TextFrameShape;
			if (textFrame != null)
				WriteRecord((IListHolder) textFrame, textFrame.Pen());
		}
		ApplyToShape(lineFormat, shapeToApply);
	}

	internal static void ApplyToShape(LineFormat lineFormat, ShapeBase shapeBase)
	{
		// A group is assigned only when feam() returns 0; a non-group shape is always assigned,
		// through an EscherShapeBase cast that throws if feqe() has another type.
		if (shapeBase.IsGroup && ((GroupShape) shapeBase).feam() == 0)
			((Descriptor2) shapeBase.feqe()).Assign(lineFormat);

		if (!shapeBase.IsGroup)
			((EscherShapeBase) shapeBase.feqe()).Assign(lineFormat);
	}

	private static LineFormat BuildInlineImageLineFormat(IShapeFlags logicalParentShape, ShapeBase shapeToApply)
	{
		LineFormat lineFormat = new LineFormat();
		lineFormat.arhn(new DefaultFillFormat2());

		Border border = (Border) logicalParentShape.GetShape().fekl(4107);
		// No border, or a border whose fcjj() passes MathUtil.efpi, leaves the default-fill
		// format.
		if (border != null && !MathUtil.efpi(border.fcjj()))
		{
			lineFormat.arhp((double) border.fcjj());
			lineFormat.arhl(ToShapeLineStyle(border.LineStyle));
			ColorValue2 c = border.fcjl();
			ColorConverter4 fillColor = ColorConverter4.fbvb(1, c.GetRed(), c.GetGreen(), c.GetBlue());
			lineFormat.arhn((FillStyle3) new ShadingNode(fillColor));
			lineFormat.arij().Owner((IShapeFill) (shapeToApply as Shape));
			// Inline borders use a miter join with limit 8 and fresh arrow nodes.
			lineFormat.arhl(JoinStyle.Miter);
			lineFormat.arhn(8d);
			lineFormat.arhl(new CopyableNode2());
			lineFormat.arhl(new CloneableNode2());
		}
		return lineFormat;
	}

	private static void ApplyArrows(IShapeFlags logicalParentShape, LineFormat outlineFormat)
	{
		CopyableNode2 firstArrow = new CopyableNode2();
		CloneableNode2 secondArrow = new CloneableNode2();

		ShapeBase shape = logicalParentShape.GetShape();
		ArrowType arrowStart = (ArrowType) shape.fekn(464);
		ArrowLength arrowLengthStart = (ArrowLength) shape.fekn(467);
		ArrowWidth arrowWidthStart = (ArrowWidth) shape.fekn(466);
		ArrowType arrowEnd = (ArrowType) shape.fekn(465);
		ArrowLength arrowLengthEnd = (ArrowLength) shape.fekn(469);
		ArrowWidth arrowWidthEnd = (ArrowWidth) shape.fekn(468);

		ShapeType shapeType = shape.ShapeType;
		// When fepn() holds, start and end arrow settings swap, except for the four Callout90
		// types, which keep their order.
		if (shape.fepn() && shapeType != ShapeType.Callout90 && shapeType != ShapeType.AccentCallout90 && shapeType != ShapeType.BorderCallout90 && shapeType != ShapeType.AccentBorderCallout90)
		{
			firstArrow.avma(arrowEnd);
			firstArrow.avma(arrowLengthEnd);
			firstArrow.avma(arrowWidthEnd);
			secondArrow.avma(arrowStart);
			secondArrow.avma(arrowLengthStart);
			secondArrow.avma(arrowWidthStart);
		}
		else
		{
			firstArrow.avma(arrowStart);
			firstArrow.avma(arrowLengthStart);
			firstArrow.avma(arrowWidthStart);
			secondArrow.avma(arrowEnd);
			secondArrow.avma(arrowLengthEnd);
			secondArrow.avma(arrowWidthEnd);
		}

		outlineFormat.arhl(firstArrow);
		outlineFormat.arhl(secondArrow);
	}

	private static ShapeLineStyle ToShapeLineStyle(LineStyle lineStyle)
	{
		switch (lineStyle)
		{
			// Unlisted styles fall back to Single; DoubleWave maps to Double and
			// ThinThickThinMediumGap to Triple.
			case LineStyle.Single:
			return ShapeLineStyle.Single;
			case LineStyle.Double:
			case LineStyle.DoubleWave:
			return ShapeLineStyle.Double;
			case LineStyle.Triple:
			case LineStyle.ThinThickThinMediumGap:
			return ShapeLineStyle.Triple;
			case LineStyle.ThickThinMediumGap:
			return ShapeLineStyle.ThickThin;
			case LineStyle.ThinThickMediumGap:
			return ShapeLineStyle.ThinThick;
			default:
			return ShapeLineStyle.Single;
		}
	}

	private static FillStyle3 CreateOutlineFill(IShapeFlags logicalParentShape, ShapeBase shapeBase)
	{
		OpaqueTier documentVersion = (OpaqueTier) ShapeFormatConverter.GetShapeProperty(logicalParentShape, true);
		FillStyle3 outlineFill = new DefaultFillFormat2();

		bool strokePropertyReceivesBaggage = (bool) logicalParentShape.GetShape().fekn(700);

		bool isVML = documentVersion == OpaqueTier.Tier3 ||
					 documentVersion == OpaqueTier.Tier2 ||
					 documentVersion == OpaqueTier.Tier1;

		// && binds tighter than ||: property 700 alone suffices, while hidden shapes also need
		// Tier1 to Tier3 to get the default fill.
		if (strokePropertyReceivesBaggage || logicalParentShape.IsHidden() && isVML)
		{
			return outlineFill;
		}

		outlineFill = ShapeFormatConverter.CreateFillByKind(logicalParentShape, documentVersion);
		outlineFill.Owner((IShapeFill) shapeBase);

		return outlineFill;
	}
}
