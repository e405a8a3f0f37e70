/*
 * Picks four default adjustment values for a shape and writes them onto it through feri under the
 * keys 4143 to 4146. ApplyShapeAdjustments reads the shape type and hands it to one family method.
 * Any type it does not list gets the default set. Each family method reads the shape's width and
 * height and chooses values from its type and proportions, often switching when one side is more
 * than twice the other. It then passes them to SetAdjustments or SetSymmetricAdjustments. Some
 * methods also write single keys afterwards, so their final values depend on that order of writes.
 */
using ZenbeMex.Drawing;
using System;

/// <summary>
/// Stateless; every member is static and works only on the shape reached through the given format.
/// </summary>
internal sealed class DrawingRenderer2
{
	/// <summary>
	/// The switch only routes: every branch returns, so the trailing default call runs only for
	/// types not named in a case. Arc differs from the default only in getting 0 as its fourth
	/// value instead of 19050.
	/// </summary>
	internal static void ApplyShapeAdjustments(ShapeFormat4 format)
	{
		switch (format.GetShapeType())
		{
		case ShapeType.Seal:
		case ShapeType.Seal8:
		case ShapeType.Seal16:
		case ShapeType.Seal32:
		case ShapeType.Seal24:
		case ShapeType.Seal4:
			DrawingRenderer2.ApplySealAdjustments(format);
			return;
		case ShapeType.Arc:
			DrawingRenderer2.SetAdjustments(format, 0, 0, 19050, 0);
			return;
		case ShapeType.Balloon:
			DrawingRenderer2.ApplyBalloonAdjustments(format);
			return;
		case ShapeType.Chevron:
		case ShapeType.LeftArrowCallout:
		case ShapeType.LeftRightArrowCallout:
			DrawingRenderer2.SetAdjustments(format, 0, 19050, 19050, 19050);
			return;
		case ShapeType.UpDownArrowCallout:
			DrawingRenderer2.SetAdjustments(format, 19050, 0, 19050, 38100);
			return;
		case ShapeType.QuadArrowCallout:
		case ShapeType.LeftUpArrow:
			DrawingRenderer2.SetAdjustments(format, 19050, 19050, 38100, 38100);
			return;
		case ShapeType.Heart:
			DrawingRenderer2.SetAdjustments(format, 0, 19050, 38100, 19050);
			return;
		case ShapeType.DownArrow:
		case ShapeType.UpArrow:
		case ShapeType.UpDownArrow:
		case ShapeType.BentUpArrow:
		case ShapeType.BentArrow:
		case ShapeType.StripedRightArrow:
		case ShapeType.NotchedRightArrow:
		case ShapeType.CircularArrow:
			DrawingRenderer2.ApplyArrowAdjustments(format);
			return;
		case ShapeType.BlockArc:
		case ShapeType.SmileyFace:
		case ShapeType.VerticalScroll:
		case ShapeType.HorizontalScroll:
		case ShapeType.UturnArrow:
		case ShapeType.CurvedRightArrow:
		case ShapeType.CurvedLeftArrow:
		case ShapeType.CurvedUpArrow:
		case ShapeType.CurvedDownArrow:
		case ShapeType.FlowChartProcess:
		case ShapeType.FlowChartDecision:
		case ShapeType.FlowChartInputOutput:
		case ShapeType.FlowChartPredefinedProcess:
		case ShapeType.FlowChartInternalStorage:
		case ShapeType.FlowChartDocument:
		case ShapeType.FlowChartMultidocument:
		case ShapeType.FlowChartTerminator:
		case ShapeType.FlowChartPreparation:
		case ShapeType.FlowChartManualInput:
		case ShapeType.FlowChartManualOperation:
		case ShapeType.FlowChartConnector:
		case ShapeType.FlowChartPunchedCard:
		case ShapeType.FlowChartPunchedTape:
		case ShapeType.FlowChartSummingJunction:
		case ShapeType.FlowChartOr:
		case ShapeType.FlowChartCollate:
		case ShapeType.FlowChartSort:
		case ShapeType.FlowChartExtract:
		case ShapeType.FlowChartMerge:
		case ShapeType.FlowChartOfflineStorage:
		case ShapeType.FlowChartOnlineStorage:
		case ShapeType.FlowChartMagneticTape:
		case ShapeType.FlowChartMagneticDisk:
		case ShapeType.FlowChartMagneticDrum:
		case ShapeType.FlowChartDisplay:
		case ShapeType.FlowChartDelay:
		case ShapeType.FlowChartAlternateProcess:
		case ShapeType.FlowChartOffpageConnector:
		case ShapeType.LeftRightUpArrow:
		case ShapeType.Sun:
		case ShapeType.BracketPair:
		case ShapeType.BracePair:
		case ShapeType.DoubleWave:
		case ShapeType.ActionButtonBlank:
		case ShapeType.ActionButtonHome:
		case ShapeType.ActionButtonHelp:
		case ShapeType.ActionButtonInformation:
		case ShapeType.ActionButtonForwardNext:
		case ShapeType.ActionButtonBackPrevious:
		case ShapeType.ActionButtonEnd:
		case ShapeType.ActionButtonBeginning:
		case ShapeType.ActionButtonReturn:
		case ShapeType.ActionButtonDocument:
		case ShapeType.ActionButtonSound:
		case ShapeType.ActionButtonMovie:
		case ShapeType.TextBox:
		case ShapeType.SingleCornerSnipped:
		case ShapeType.TopCornersSnipped:
		case ShapeType.DiagonalCornersSnipped:
		case ShapeType.TopCornersOneRoundedOneSnipped:
		case ShapeType.SingleCornerRounded:
		case ShapeType.TopCornersRounded:
		case ShapeType.DiagonalCornersRounded:
			DrawingRenderer2.ApplyGeneralShapeAdjustments(format);
			return;
		case ShapeType.EllipseRibbon:
		case ShapeType.EllipseRibbon2:
			DrawingRenderer2.ApplyEllipseRibbonAdjustments(format);
			return;
		case ShapeType.Callout1:
		case ShapeType.Callout2:
		case ShapeType.Callout3:
		case ShapeType.AccentCallout1:
		case ShapeType.AccentCallout2:
		case ShapeType.AccentCallout3:
		case ShapeType.BorderCallout1:
		case ShapeType.BorderCallout2:
		case ShapeType.BorderCallout3:
		case ShapeType.AccentBorderCallout1:
		case ShapeType.AccentBorderCallout2:
		case ShapeType.AccentBorderCallout3:
		case ShapeType.WedgeRectCallout:
		case ShapeType.WedgeRRectCallout:
		case ShapeType.WedgeEllipseCallout:
		case ShapeType.CloudCallout:
		case ShapeType.Callout90:
		case ShapeType.BorderCallout90:
		case ShapeType.AccentBorderCallout90:
			DrawingRenderer2.ApplyCalloutAdjustments(format);
			return;
		case ShapeType.Moon:
			DrawingRenderer2.ApplyMoonAdjustments(format);
			return;
		case ShapeType.Star:
		case ShapeType.Arrow:
		case ShapeType.ThickArrow:
		case ShapeType.Line:
		case ShapeType.Plaque:
		case ShapeType.Can:
		case ShapeType.Donut:
		case ShapeType.StraightConnector1:
		case ShapeType.BentConnector2:
		case ShapeType.BentConnector3:
		case ShapeType.BentConnector4:
		case ShapeType.BentConnector5:
		case ShapeType.CurvedConnector2:
		case ShapeType.CurvedConnector3:
		case ShapeType.CurvedConnector4:
		case ShapeType.CurvedConnector5:
		case ShapeType.Ribbon:
		case ShapeType.Ribbon2:
		case ShapeType.Pentagon:
		case ShapeType.NoSmoking:
		case ShapeType.Wave:
		case ShapeType.FoldedCorner:
			DrawingRenderer2.ApplyLineShapeAdjustments(format);
			return;
		}
		// Any type not named above gets first 0, second 0, third 19050, fourth 19050.
		DrawingRenderer2.ApplyDefaultAdjustments(format);
	}

	/// <summary>
	/// Sets only the third and fourth values; the first and second are always 0. BlockArc is routed
	/// here but is missing from the inner switch, so its fourth value stays 0 whatever its
	/// proportions.
	/// </summary>
	private static void ApplyGeneralShapeAdjustments(ShapeFormat4 format)
	{
		ShapeType shapeType = format.GetShapeType();
		double width = format.GetShape().Width;
		double height = format.GetShape().Height;
		int num = 0;
		switch (shapeType)
		{
		case ShapeType.SmileyFace:
		case ShapeType.VerticalScroll:
		case ShapeType.HorizontalScroll:
		case ShapeType.UturnArrow:
		case ShapeType.CurvedRightArrow:
		case ShapeType.CurvedLeftArrow:
		case ShapeType.CurvedUpArrow:
		case ShapeType.CurvedDownArrow:
		case ShapeType.FlowChartProcess:
		case ShapeType.FlowChartDecision:
		case ShapeType.FlowChartInputOutput:
		case ShapeType.FlowChartPredefinedProcess:
		case ShapeType.FlowChartInternalStorage:
		case ShapeType.FlowChartDocument:
		case ShapeType.FlowChartMultidocument:
		case ShapeType.FlowChartTerminator:
		case ShapeType.FlowChartPreparation:
		case ShapeType.FlowChartManualInput:
		case ShapeType.FlowChartManualOperation:
		case ShapeType.FlowChartConnector:
		case ShapeType.FlowChartPunchedCard:
		case ShapeType.FlowChartPunchedTape:
		case ShapeType.FlowChartSummingJunction:
		case ShapeType.FlowChartOr:
		case ShapeType.FlowChartCollate:
		case ShapeType.FlowChartSort:
		case ShapeType.FlowChartExtract:
		case ShapeType.FlowChartMerge:
		case ShapeType.FlowChartOfflineStorage:
		case ShapeType.FlowChartOnlineStorage:
		case ShapeType.FlowChartMagneticTape:
		case ShapeType.FlowChartMagneticDisk:
		case ShapeType.FlowChartMagneticDrum:
		case ShapeType.FlowChartDisplay:
		case ShapeType.FlowChartDelay:
		case ShapeType.FlowChartAlternateProcess:
		case ShapeType.FlowChartOffpageConnector:
		case ShapeType.LeftRightUpArrow:
		case ShapeType.Sun:
		case ShapeType.BracketPair:
		case ShapeType.BracePair:
		case ShapeType.DoubleWave:
		case ShapeType.ActionButtonBlank:
		case ShapeType.ActionButtonHome:
		case ShapeType.ActionButtonHelp:
		case ShapeType.ActionButtonInformation:
		case ShapeType.ActionButtonForwardNext:
		case ShapeType.ActionButtonBackPrevious:
		case ShapeType.ActionButtonEnd:
		case ShapeType.ActionButtonBeginning:
		case ShapeType.ActionButtonReturn:
		case ShapeType.ActionButtonDocument:
		case ShapeType.ActionButtonSound:
		case ShapeType.ActionButtonMovie:
		case ShapeType.TextBox:
		case ShapeType.SingleCornerSnipped:
		case ShapeType.TopCornersSnipped:
		case ShapeType.DiagonalCornersSnipped:
		case ShapeType.TopCornersOneRoundedOneSnipped:
		case ShapeType.SingleCornerRounded:
		case ShapeType.TopCornersRounded:
		case ShapeType.DiagonalCornersRounded:
		{
			// The fourth value is 10500 for a tall shape, meaning height more than twice width;
			// exactly 2:1 stays at 21590. adyp is tested first, and the division runs only when it
			// returns false.
			num = (!MathUtil.adyp(width) && height / width > 2.0) ? 10500 : 21590;
			ShapeType shapeType2 = format.GetShapeType();
			// When tall, these three types drop the fourth value to 0 instead of 10500.
			if (shapeType2 == ShapeType.CurvedRightArrow || shapeType2 == ShapeType.CurvedLeftArrow || shapeType2 == ShapeType.FlowChartDocument)
			{
				if (!MathUtil.adyp(width) && height / width > 2.0)
				{
					num = 0;
				}
			}
			break;
		}
		}
		// The third value applies the same test on the other axis: wide shapes get 10500, or 0 for
		// the curved up and down arrows. E.g. a TextBox 90 wide and 30 tall has ratio 3, so third
		// is 10500; since 30/90 is not above 2, fourth is 21590.
		int opModifierValueOrDefault = 21590;
		if (!MathUtil.adyp(height) && width / height > 2.0)
		{
			opModifierValueOrDefault = (ShapeType.CurvedUpArrow == shapeType || ShapeType.CurvedDownArrow == shapeType) ? 0 : 10500;
		}
		DrawingRenderer2.SetAdjustments(format, 0, 0, opModifierValueOrDefault, num);
	}

	/// <summary>
	/// For EllipseRibbon2, three of the four values are fixed (first 0, third 38100, fourth 38100),
	/// so only its second value still depends on proportions.
	/// </summary>
	private static void ApplyEllipseRibbonAdjustments(ShapeFormat4 format)
	{
		ShapeType shapeType = format.GetShapeType();
		double width = format.GetShape().Width;
		double height = format.GetShape().Height;
		// The second value is 38100 when width exceeds twice height; the first value uses the
		// reverse ratio.
		int num = (!MathUtil.adyp(height) && width / height > 2.0) ? 38100 : 19050;
		int num2 = (!MathUtil.adyp(width) && height / width > 2.0) ? 38100 : 19050;
		if (ShapeType.EllipseRibbon2 == shapeType)
		{
			num2 = 0;
		}
		int num3 = 38100;
		if (width > height)
		{
			// Only a shape strictly wider than tall gets the ComputeRatioOffset amount added on
			// top of 38100.
			num3 += TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 38100);
		}
		if (ShapeType.EllipseRibbon2 == shapeType)
		{
			num3 = 38100;
		}
		int num4 = 21590;
		if (!MathUtil.adyp(width) && height / width > 2.0)
		{
			num4 = 10500;
		}
		if (ShapeType.EllipseRibbon2 == shapeType)
		{
			num4 = 38100;
		}
		DrawingRenderer2.SetAdjustments(format, num2, num, num3, num4);
	}

	/// <summary>
	/// The third value is 38100 plus ComputeRatioOffset with base 38100, and falls back to plain
	/// 38100 when the shape is taller than wide; a square keeps the offset. The fourth value is
	/// 21590, or 10500 when height exceeds twice width.
	/// </summary>
	private static void ApplyMoonAdjustments(ShapeFormat4 format)
	{
		double width = format.GetShape().Width;
		double height = format.GetShape().Height;
		int opModifierValue = 38100 + TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 38100);
		if (height > width)
		{
			opModifierValue = 38100;
		}
		int num = 21590;
		if (!MathUtil.adyp(width) && height / width > 2.0)
		{
			num = 10500;
		}
		DrawingRenderer2.SetAdjustments(format, 0, 0, opModifierValue, num);
	}

	/// <summary>
	/// Each of the four values is built in its own pass over the type. In the locals, num holds
	/// height and num2 holds width, so num2 &gt; num means wider than tall. E.g. an UpArrow 50 wide
	/// and 100 tall gives second 19050, third 38100, first 19050, fourth 21590.
	/// </summary>
	private static void ApplyArrowAdjustments(ShapeFormat4 format)
	{
		ShapeType shapeType = format.GetShapeType();
		double num = format.GetShape().Height;
		double num2 = format.GetShape().Width;
		int num3 = 0;
		// For the second value, vertical arrows get 38100 when wider than tall and 19050
		// otherwise; NotchedRightArrow is always 19050, and every other type gets 0.
		if (shapeType == ShapeType.DownArrow || shapeType == ShapeType.UpArrow || shapeType == ShapeType.UpDownArrow)
		{
			num3 = ((num2 > num) ? 38100 : 19050);
		}
		else if (shapeType == ShapeType.NotchedRightArrow)
		{
			num3 = 19050;
		}
		int opModifierValue;
		switch (shapeType)
		{
		case ShapeType.UpArrow:
		case ShapeType.UpDownArrow:
			opModifierValue = ((num2 > num) ? 0 : 38100);
			break;
		case ShapeType.StripedRightArrow:
			opModifierValue = 38100;
			break;
		case ShapeType.NotchedRightArrow:
			// The checks run in order: taller than wide wins, then more than twice as wide;
			// anything else gets the middle value.
			if (num > num2)
			{
				opModifierValue = 38100;
			}
			else if (!MathUtil.adyp(num) && num2 / num > 2.0)
			{
				opModifierValue = 10500;
			}
			else
			{
				opModifierValue = 21590;
			}
			break;
		case ShapeType.BentUpArrow:
		case ShapeType.BentArrow:
			opModifierValue = ((shapeType == ShapeType.BentArrow) ? 21590 : 38100);
			if (!MathUtil.adyp(num) && num2 / num > 2.0)
			{
				opModifierValue = ((shapeType == ShapeType.BentArrow) ? 10500 : 29500);
			}
			break;
		// DownArrow and CircularArrow land here: 0 when wider than tall, 21590 otherwise.
		default:
			opModifierValue = ((num2 > num) ? 0 : 21590);
			break;
		}
		// The first value stays 0 for DownArrow, BentArrow and CircularArrow.
		int num4 = 0;
		switch (shapeType)
		{
		case ShapeType.StripedRightArrow:
		case ShapeType.NotchedRightArrow:
			num4 = ((num > num2) ? 38100 : 19050);
			break;
		case ShapeType.UpArrow:
		case ShapeType.UpDownArrow:
		case ShapeType.BentUpArrow:
			num4 = 19050;
			break;
		}
		// The fourth value stays 0 only for CircularArrow; the bent arrows drop to 10500 when
		// height exceeds twice width.
		int num5 = 0;
		switch (shapeType)
		{
		case ShapeType.UpArrow:
			num5 = 21590;
			break;
		case ShapeType.DownArrow:
		case ShapeType.UpDownArrow:
		case ShapeType.StripedRightArrow:
		case ShapeType.NotchedRightArrow:
			num5 = 38100;
			break;
		case ShapeType.BentUpArrow:
		case ShapeType.BentArrow:
			num5 = 21590;
			if (!MathUtil.adyp(num2) && num / num2 > 2.0)
			{
				num5 = 10500;
			}
			break;
		}
		DrawingRenderer2.SetAdjustments(format, num4, num3, opModifierValue, num5);
	}

	/// <summary>
	/// Sets all four values. The second and fourth grow linearly with width and height, so large
	/// shapes give large values.
	/// </summary>
	private static void ApplyCalloutAdjustments(ShapeFormat4 format)
	{
		Shape shape = format.GetShape();
		ShapeType shapeType = format.GetShapeType();
		double width = shape.Width;
		double height = shape.Height;
		int num = (ShapeType.WedgeEllipseCallout == shapeType) ? 19050 : 0;
		// The default third value is 21590, plus ComputeRatioOffset with base 5715 when wider than
		// tall.
		int num2 = 21590;
		if (width > height)
		{
			num2 += TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 5715);
		}
		// The 90 callouts, the ellipse wedge and the cloud discard that default. They restart from
		// 38100 (cloud and ellipse wedge) or 21590, and subtract an offset instead when wider than
		// tall.
		switch (shapeType)
		{
		case ShapeType.WedgeEllipseCallout:
		case ShapeType.CloudCallout:
		case ShapeType.Callout90:
		case ShapeType.BorderCallout90:
		case ShapeType.AccentBorderCallout90:
		{
			bool flag = ShapeType.CloudCallout == shapeType || ShapeType.WedgeEllipseCallout == shapeType;
			num2 = (flag ? 38100 : 21590);
			if (width > height)
			{
				num2 -= TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, flag ? 38100 : 10500);
			}
			break;
		}
		}
		// This is the per-unit multiplier for height; only Callout1 and Callout2 fall to the
		// default 2142.
		int num3;
		switch (shapeType)
		{
		case ShapeType.Callout3:
		case ShapeType.AccentCallout1:
		case ShapeType.AccentCallout2:
		case ShapeType.AccentCallout3:
		case ShapeType.BorderCallout1:
		case ShapeType.BorderCallout2:
		case ShapeType.BorderCallout3:
		case ShapeType.AccentBorderCallout1:
		case ShapeType.AccentBorderCallout2:
		case ShapeType.AccentBorderCallout3:
		case ShapeType.WedgeRectCallout:
		case ShapeType.WedgeRRectCallout:
		case ShapeType.WedgeEllipseCallout:
		case ShapeType.CloudCallout:
		case ShapeType.Callout90:
		case ShapeType.BorderCallout90:
		case ShapeType.AccentBorderCallout90:
			num3 = 1428;
			break;
		default:
			num3 = 2142;
			break;
		}
		int num4 = 38100;
		if (ShapeType.WedgeRectCallout == shapeType || ShapeType.WedgeRRectCallout == shapeType || ShapeType.WedgeEllipseCallout == shapeType || ShapeType.CloudCallout == shapeType)
		{
			num4 = 76200;
		}
		// The fourth value is base plus height times multiplier, rounded by Math.Round, which
		// rounds .5 to even by default. E.g. a Callout1 50 tall gives 38100 + 50 × 2142 = 145200;
		// a WedgeRectCallout 50 tall gives 76200 + 50 × 1428 = 147600.
		int opModifierValue = (int)Math.Round((double)num4 + height * (double)num3);
		int num5 = 0;
		switch (shapeType)
		{
		case ShapeType.Callout1:
		case ShapeType.Callout90:
		case ShapeType.AccentCallout1:
		case ShapeType.BorderCallout1:
		case ShapeType.AccentBorderCallout1:
		case ShapeType.BorderCallout90:
		case ShapeType.AccentBorderCallout90:
			num5 = 4762;
			break;
		case ShapeType.Callout2:
		case ShapeType.AccentCallout2:
		case ShapeType.BorderCallout2:
		case ShapeType.AccentBorderCallout2:
			num5 = 6123;
			break;
		case ShapeType.Callout3:
		case ShapeType.AccentCallout3:
		case ShapeType.BorderCallout3:
		case ShapeType.AccentBorderCallout3:
			num5 = 2041;
			break;
		}
		// The second value is 19050 plus width times multiplier, so types with multiplier 0 get
		// plain 19050. E.g. a Callout2 100 wide gives 19050 + 612300 = 631350. The wedges and the
		// cloud are then overridden below.
		int num6 = (int)Math.Round(19050.0 + width * (double)num5);
		switch (format.GetShapeType())
		{
		case ShapeType.WedgeRectCallout:
		case ShapeType.WedgeRRectCallout:
			num6 = 0;
			break;
		case ShapeType.WedgeEllipseCallout:
		case ShapeType.CloudCallout:
			num6 = 19050;
			break;
		}
		DrawingRenderer2.SetAdjustments(format, num, num6, num2, opModifierValue);
	}

	/// <summary>
	/// Writes a symmetric set first. For every type except Star it then overwrites key 4143 with 0
	/// and key 4144 with 0 or an arrow value, so only Star keeps all four symmetric values.
	/// </summary>
	private static void ApplyLineShapeAdjustments(ShapeFormat4 format)
	{
		Shape shape = format.GetShape();
		ShapeType shapeType = format.GetShapeType();
		if (shapeType == ShapeType.Star || shapeType == ShapeType.Arrow || shapeType == ShapeType.ThickArrow)
		{
			DrawingRenderer2.SetSymmetricAdjustments(format, 38100, 19050);
		}
		else if (shapeType == ShapeType.StraightConnector1)
		{
			DrawingRenderer2.SetSymmetricAdjustments(format, 59690, 59690);
		}
		else
		{
			DrawingRenderer2.SetSymmetricAdjustments(format, 19050, 9050);
		}
		if (ShapeType.Star == shapeType)
		{
			return;
		}
		// Wave and FoldedCorner also replace one key with 19050 chosen by orientation: 4146 when
		// wider than tall, 4145 otherwise.
		if (shapeType == ShapeType.Wave || shapeType == ShapeType.FoldedCorner)
		{
			if (shape.Width > shape.Height)
			{
				shape.feri(4146, 19050);
			}
			else
			{
				shape.feri(4145, 19050);
			}
		}
		int opModifierValue = 0;
		if (shapeType == ShapeType.Arrow || shapeType == ShapeType.ThickArrow)
		{
			// Arrow and ThickArrow get 19050 when at least as wide as tall, so a square counts as
			// wide; otherwise they get 38100.
			opModifierValue = ((shape.Width >= shape.Height) ? 19050 : 38100);
		}
		shape.feri(4143, 0);
		shape.feri(4144, opModifierValue);
	}

	/// <summary>
	/// Starts from the defaults, then replaces key 4146, the fourth value, with 31115. It adds
	/// dosw(height / 10.5) only when height is above 3.5; e.g. height 21 adds dosw(2.0).
	/// </summary>
	private static void ApplyBalloonAdjustments(ShapeFormat4 format)
	{
		DrawingRenderer2.ApplyDefaultAdjustments(format);
		Shape shape = format.GetShape();
		int opModifierValue = 31115;
		if (shape.Height > 3.5)
		{
			opModifierValue += (int)UnitConverter4.dosw(shape.Height / 10.5);
		}
		shape.feri(4146, opModifierValue);
	}

	/// <summary>
	/// num4 and num3 become the first and second values; num and num2 become the third and fourth.
	/// </summary>
	private static void ApplySealAdjustments(ShapeFormat4 format)
	{
		double width = format.GetShape().Width;
		double height = format.GetShape().Height;
		int num3;
		int num4;
		// Seal4 compares orientation directly. The second value is 19050 when taller than wide and
		// the first is 19050 when wider than tall, while a square gets 38100 for both.
		if (format.GetShapeType() == ShapeType.Seal4)
		{
			num3 = ((width < height) ? 19050 : 38100);
			num4 = ((width > height) ? 19050 : 38100);
		}
		else
		{
			// Other seals switch to 38100 only past a 2:1 ratio: the first value for tall shapes,
			// the second for wide ones.
			num4 = (((!MathUtil.adyp(width) && height / width > 2.0) ? 38100 : 19050));
			num3 = (((!MathUtil.adyp(height) && width / height > 2.0) ? 38100 : 19050));
		}
		int num;
		int num2;
		// Seal reuses one offset with base 19050. The third value is 25400, minus the offset when
		// taller than wide. The fourth is 38100 plus the offset when wider than tall, and minus it
		// otherwise, a square included.
		if (format.GetShapeType() == ShapeType.Seal)
		{
			int num5 = TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 19050);
			num = 25400;
			num -= ((width < height) ? num5 : 0);
			num2 = 38100;
			num2 += ((width > height) ? num5 : -num5);
		}
		else if (format.GetShapeType() == ShapeType.Seal4)
		{
			// When wider than tall, Seal4 keeps third at 0 and fourth at 38100. Otherwise third is
			// the negated offset and fourth is 38100 less an offset with base 10500.
			num = ((width > height) ? 0 : (-TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 38100)));
			num2 = ((width > height) ? 38100 : (38100 - TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 10500)));
		}
		else
		{
			// The remaining seals subtract an offset with base 38100 from the third value when
			// wider than tall and from the fourth when taller than wide; a square keeps 38100 for
			// both.
			num = 38100;
			num -= ((width > height) ? TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 38100) : 0);
			num2 = 38100;
			num2 -= ((width < height) ? TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, 38100) : 0);
		}
		DrawingRenderer2.SetAdjustments(format, num4, num3, num, num2);
	}

	/// <summary>
	/// Also the fallback for unlisted types and the starting point for Balloon.
	/// </summary>
	private static void ApplyDefaultAdjustments(ShapeFormat4 format)
	{
		DrawingRenderer2.SetAdjustments(format, 0, 0, 19050, 19050);
	}

	/// <summary>
	/// The parameter order does not follow key order: first goes to 4144, second to 4143, third to
	/// 4145 and fourth to 4146. Each call overwrites all four keys, so any single-key write must
	/// come after it, as in the balloon and line methods.
	/// </summary>
	private static void SetAdjustments(ShapeFormat4 format, int first, int second, int third, int fourth)
	{
		Shape shape = format.GetShape();
		shape.feri(4144, first);
		shape.feri(4143, second);
		shape.feri(4146, fourth);
		shape.feri(4145, third);
	}

	/// <summary>
	/// Spreads one offset, ComputeRatioOffset(width, height, ratioValue), around baseValue: keys
	/// 4143 and 4145 get base plus offset, and keys 4144 and 4146 get base minus offset. E.g. base
	/// 19050 with offset 500 gives 19550 for 4143 and 4145 and 18550 for 4144 and 4146.
	/// </summary>
	private static void SetSymmetricAdjustments(ShapeFormat4 format, int baseValue, int ratioValue)
	{
		int num = TextLayoutConverter.ComputeRatioOffset(format.GetShape().Width, format.GetShape().Height, ratioValue);
		int num2;
		int num3;
		int num4;
		int num5;
		num5 = (num3 = (num4 = (num2 = baseValue)));
		if (num != 0)
		{
			num2 += num;
			num3 += num;
			num4 -= num;
			num5 -= num;
		}
		DrawingRenderer2.SetAdjustments(format, num4, num2, num3, num5);
	}
}
