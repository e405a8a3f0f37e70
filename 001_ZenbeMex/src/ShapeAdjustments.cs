/*
 * Chooses four integer adjustment values for a drawing shape from its ShapeType, read through
 * d.brbm(), and its Width and Height, read through d.brbd(), and stores them on the shape with
 * fekm under keys 4143 to 4146. ApplyShapeGeometry is the entry point: it sorts the type into a
 * group and calls one helper per group, and most helpers finish in SetAdjustments. Helpers pick
 * values by orientation (width versus height) or by a side ratio above 2, and some add
 * size-dependent terms from DrawingConverters.ComputeOffset. The shape is changed in place;
 * nothing is returned.
 */
using System;

internal sealed class ShapeAdjustments
{
	/// <summary>
	/// Types not named in any case fall to the default and get 0, 0, 19050, 19050. Arc, the chevron
	/// and arrow-callout types, and Heart get fixed values inline with no size dependence; every
	/// other group goes to a helper that reads width and height.
	/// </summary>
	internal static void ApplyShapeGeometry(ShapeContext d)
	{
		switch (d.brbm())
		{
		default:
			SetDefaultAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.Seal:
		case ZenbeMex.Drawing.ShapeType.Seal8:
		case ZenbeMex.Drawing.ShapeType.Seal16:
		case ZenbeMex.Drawing.ShapeType.Seal32:
		case ZenbeMex.Drawing.ShapeType.Seal24:
		case ZenbeMex.Drawing.ShapeType.Seal4:
			SetSealAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.Arc:
			SetAdjustments(d, 0, 0, 19050, 0);
			break;
		case ZenbeMex.Drawing.ShapeType.Balloon:
			SetBalloonAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.Star:
		case ZenbeMex.Drawing.ShapeType.Arrow:
		case ZenbeMex.Drawing.ShapeType.ThickArrow:
		case ZenbeMex.Drawing.ShapeType.Line:
		case ZenbeMex.Drawing.ShapeType.Plaque:
		case ZenbeMex.Drawing.ShapeType.Can:
		case ZenbeMex.Drawing.ShapeType.Donut:
		case ZenbeMex.Drawing.ShapeType.StraightConnector1:
		case ZenbeMex.Drawing.ShapeType.BentConnector2:
		case ZenbeMex.Drawing.ShapeType.BentConnector3:
		case ZenbeMex.Drawing.ShapeType.BentConnector4:
		case ZenbeMex.Drawing.ShapeType.BentConnector5:
		case ZenbeMex.Drawing.ShapeType.CurvedConnector2:
		case ZenbeMex.Drawing.ShapeType.CurvedConnector3:
		case ZenbeMex.Drawing.ShapeType.CurvedConnector4:
		case ZenbeMex.Drawing.ShapeType.CurvedConnector5:
		case ZenbeMex.Drawing.ShapeType.Ribbon:
		case ZenbeMex.Drawing.ShapeType.Ribbon2:
		case ZenbeMex.Drawing.ShapeType.Pentagon:
		case ZenbeMex.Drawing.ShapeType.NoSmoking:
		case ZenbeMex.Drawing.ShapeType.Wave:
		case ZenbeMex.Drawing.ShapeType.FoldedCorner:
			SetBasicShapeAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.Callout1:
		case ZenbeMex.Drawing.ShapeType.Callout2:
		case ZenbeMex.Drawing.ShapeType.Callout3:
		case ZenbeMex.Drawing.ShapeType.AccentCallout1:
		case ZenbeMex.Drawing.ShapeType.AccentCallout2:
		case ZenbeMex.Drawing.ShapeType.AccentCallout3:
		case ZenbeMex.Drawing.ShapeType.BorderCallout1:
		case ZenbeMex.Drawing.ShapeType.BorderCallout2:
		case ZenbeMex.Drawing.ShapeType.BorderCallout3:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout1:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout2:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout3:
		case ZenbeMex.Drawing.ShapeType.WedgeRectCallout:
		case ZenbeMex.Drawing.ShapeType.WedgeRRectCallout:
		case ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout:
		case ZenbeMex.Drawing.ShapeType.CloudCallout:
		case ZenbeMex.Drawing.ShapeType.Callout90:
		case ZenbeMex.Drawing.ShapeType.BorderCallout90:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout90:
			SetCalloutAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.Chevron:
		case ZenbeMex.Drawing.ShapeType.LeftArrowCallout:
		case ZenbeMex.Drawing.ShapeType.LeftRightArrowCallout:
			SetAdjustments(d, 0, 19050, 19050, 19050);
			break;
		case ZenbeMex.Drawing.ShapeType.UpDownArrowCallout:
			SetAdjustments(d, 19050, 0, 19050, 38100);
			break;
		case ZenbeMex.Drawing.ShapeType.QuadArrowCallout:
		case ZenbeMex.Drawing.ShapeType.LeftUpArrow:
			SetAdjustments(d, 19050, 19050, 38100, 38100);
			break;
		case ZenbeMex.Drawing.ShapeType.Heart:
			SetAdjustments(d, 0, 19050, 38100, 19050);
			break;
		case ZenbeMex.Drawing.ShapeType.DownArrow:
		case ZenbeMex.Drawing.ShapeType.UpArrow:
		case ZenbeMex.Drawing.ShapeType.UpDownArrow:
		case ZenbeMex.Drawing.ShapeType.BentUpArrow:
		case ZenbeMex.Drawing.ShapeType.BentArrow:
		case ZenbeMex.Drawing.ShapeType.StripedRightArrow:
		case ZenbeMex.Drawing.ShapeType.NotchedRightArrow:
		case ZenbeMex.Drawing.ShapeType.CircularArrow:
			SetArrowAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.BlockArc:
		case ZenbeMex.Drawing.ShapeType.SmileyFace:
		case ZenbeMex.Drawing.ShapeType.VerticalScroll:
		case ZenbeMex.Drawing.ShapeType.HorizontalScroll:
		case ZenbeMex.Drawing.ShapeType.UturnArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedRightArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedLeftArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedUpArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedDownArrow:
		case ZenbeMex.Drawing.ShapeType.FlowChartProcess:
		case ZenbeMex.Drawing.ShapeType.FlowChartDecision:
		case ZenbeMex.Drawing.ShapeType.FlowChartInputOutput:
		case ZenbeMex.Drawing.ShapeType.FlowChartPredefinedProcess:
		case ZenbeMex.Drawing.ShapeType.FlowChartInternalStorage:
		case ZenbeMex.Drawing.ShapeType.FlowChartDocument:
		case ZenbeMex.Drawing.ShapeType.FlowChartMultidocument:
		case ZenbeMex.Drawing.ShapeType.FlowChartTerminator:
		case ZenbeMex.Drawing.ShapeType.FlowChartPreparation:
		case ZenbeMex.Drawing.ShapeType.FlowChartManualInput:
		case ZenbeMex.Drawing.ShapeType.FlowChartManualOperation:
		case ZenbeMex.Drawing.ShapeType.FlowChartConnector:
		case ZenbeMex.Drawing.ShapeType.FlowChartPunchedCard:
		case ZenbeMex.Drawing.ShapeType.FlowChartPunchedTape:
		case ZenbeMex.Drawing.ShapeType.FlowChartSummingJunction:
		case ZenbeMex.Drawing.ShapeType.FlowChartOr:
		case ZenbeMex.Drawing.ShapeType.FlowChartCollate:
		case ZenbeMex.Drawing.ShapeType.FlowChartSort:
		case ZenbeMex.Drawing.ShapeType.FlowChartExtract:
		case ZenbeMex.Drawing.ShapeType.FlowChartMerge:
		case ZenbeMex.Drawing.ShapeType.FlowChartOfflineStorage:
		case ZenbeMex.Drawing.ShapeType.FlowChartOnlineStorage:
		case ZenbeMex.Drawing.ShapeType.FlowChartMagneticTape:
		case ZenbeMex.Drawing.ShapeType.FlowChartMagneticDisk:
		case ZenbeMex.Drawing.ShapeType.FlowChartMagneticDrum:
		case ZenbeMex.Drawing.ShapeType.FlowChartDisplay:
		case ZenbeMex.Drawing.ShapeType.FlowChartDelay:
		case ZenbeMex.Drawing.ShapeType.FlowChartAlternateProcess:
		case ZenbeMex.Drawing.ShapeType.FlowChartOffpageConnector:
		case ZenbeMex.Drawing.ShapeType.LeftRightUpArrow:
		case ZenbeMex.Drawing.ShapeType.Sun:
		case ZenbeMex.Drawing.ShapeType.BracketPair:
		case ZenbeMex.Drawing.ShapeType.BracePair:
		case ZenbeMex.Drawing.ShapeType.DoubleWave:
		case ZenbeMex.Drawing.ShapeType.ActionButtonBlank:
		case ZenbeMex.Drawing.ShapeType.ActionButtonHome:
		case ZenbeMex.Drawing.ShapeType.ActionButtonHelp:
		case ZenbeMex.Drawing.ShapeType.ActionButtonInformation:
		case ZenbeMex.Drawing.ShapeType.ActionButtonForwardNext:
		case ZenbeMex.Drawing.ShapeType.ActionButtonBackPrevious:
		case ZenbeMex.Drawing.ShapeType.ActionButtonEnd:
		case ZenbeMex.Drawing.ShapeType.ActionButtonBeginning:
		case ZenbeMex.Drawing.ShapeType.ActionButtonReturn:
		case ZenbeMex.Drawing.ShapeType.ActionButtonDocument:
		case ZenbeMex.Drawing.ShapeType.ActionButtonSound:
		case ZenbeMex.Drawing.ShapeType.ActionButtonMovie:
		case ZenbeMex.Drawing.ShapeType.TextBox:
		case ZenbeMex.Drawing.ShapeType.SingleCornerSnipped:
		case ZenbeMex.Drawing.ShapeType.TopCornersSnipped:
		case ZenbeMex.Drawing.ShapeType.DiagonalCornersSnipped:
		case ZenbeMex.Drawing.ShapeType.TopCornersOneRoundedOneSnipped:
		case ZenbeMex.Drawing.ShapeType.SingleCornerRounded:
		case ZenbeMex.Drawing.ShapeType.TopCornersRounded:
		case ZenbeMex.Drawing.ShapeType.DiagonalCornersRounded:
			SetBlockShapeAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.EllipseRibbon:
		case ZenbeMex.Drawing.ShapeType.EllipseRibbon2:
			SetEllipseRibbonAdjustments(d);
			break;
		case ZenbeMex.Drawing.ShapeType.Moon:
			SetMoonAdjustments(d);
			break;
		}
	}

	/// <summary>
	/// Every type in the outer switch gets 21590 as its fourth value, or 10500 when height is more
	/// than twice width. BlockArc is routed here by ApplyShapeGeometry but is not in that list, so
	/// its fourth value stays 0. Each ratio is computed only when MathUtil.efpr does not flag the
	/// divisor.
	/// </summary>
	private static void SetBlockShapeAdjustments(ShapeContext d)
	{
		ZenbeMex.Drawing.ShapeType shapeType = d.brbm();
		double num = d.brbd().Width;
		double num2 = d.brbd().Height;
		int num3 = 0;
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.SmileyFace:
		case ZenbeMex.Drawing.ShapeType.VerticalScroll:
		case ZenbeMex.Drawing.ShapeType.HorizontalScroll:
		case ZenbeMex.Drawing.ShapeType.UturnArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedRightArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedLeftArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedUpArrow:
		case ZenbeMex.Drawing.ShapeType.CurvedDownArrow:
		case ZenbeMex.Drawing.ShapeType.FlowChartProcess:
		case ZenbeMex.Drawing.ShapeType.FlowChartDecision:
		case ZenbeMex.Drawing.ShapeType.FlowChartInputOutput:
		case ZenbeMex.Drawing.ShapeType.FlowChartPredefinedProcess:
		case ZenbeMex.Drawing.ShapeType.FlowChartInternalStorage:
		case ZenbeMex.Drawing.ShapeType.FlowChartDocument:
		case ZenbeMex.Drawing.ShapeType.FlowChartMultidocument:
		case ZenbeMex.Drawing.ShapeType.FlowChartTerminator:
		case ZenbeMex.Drawing.ShapeType.FlowChartPreparation:
		case ZenbeMex.Drawing.ShapeType.FlowChartManualInput:
		case ZenbeMex.Drawing.ShapeType.FlowChartManualOperation:
		case ZenbeMex.Drawing.ShapeType.FlowChartConnector:
		case ZenbeMex.Drawing.ShapeType.FlowChartPunchedCard:
		case ZenbeMex.Drawing.ShapeType.FlowChartPunchedTape:
		case ZenbeMex.Drawing.ShapeType.FlowChartSummingJunction:
		case ZenbeMex.Drawing.ShapeType.FlowChartOr:
		case ZenbeMex.Drawing.ShapeType.FlowChartCollate:
		case ZenbeMex.Drawing.ShapeType.FlowChartSort:
		case ZenbeMex.Drawing.ShapeType.FlowChartExtract:
		case ZenbeMex.Drawing.ShapeType.FlowChartMerge:
		case ZenbeMex.Drawing.ShapeType.FlowChartOfflineStorage:
		case ZenbeMex.Drawing.ShapeType.FlowChartOnlineStorage:
		case ZenbeMex.Drawing.ShapeType.FlowChartMagneticTape:
		case ZenbeMex.Drawing.ShapeType.FlowChartMagneticDisk:
		case ZenbeMex.Drawing.ShapeType.FlowChartMagneticDrum:
		case ZenbeMex.Drawing.ShapeType.FlowChartDisplay:
		case ZenbeMex.Drawing.ShapeType.FlowChartDelay:
		case ZenbeMex.Drawing.ShapeType.FlowChartAlternateProcess:
		case ZenbeMex.Drawing.ShapeType.FlowChartOffpageConnector:
		case ZenbeMex.Drawing.ShapeType.LeftRightUpArrow:
		case ZenbeMex.Drawing.ShapeType.Sun:
		case ZenbeMex.Drawing.ShapeType.BracketPair:
		case ZenbeMex.Drawing.ShapeType.BracePair:
		case ZenbeMex.Drawing.ShapeType.DoubleWave:
		case ZenbeMex.Drawing.ShapeType.ActionButtonBlank:
		case ZenbeMex.Drawing.ShapeType.ActionButtonHome:
		case ZenbeMex.Drawing.ShapeType.ActionButtonHelp:
		case ZenbeMex.Drawing.ShapeType.ActionButtonInformation:
		case ZenbeMex.Drawing.ShapeType.ActionButtonForwardNext:
		case ZenbeMex.Drawing.ShapeType.ActionButtonBackPrevious:
		case ZenbeMex.Drawing.ShapeType.ActionButtonEnd:
		case ZenbeMex.Drawing.ShapeType.ActionButtonBeginning:
		case ZenbeMex.Drawing.ShapeType.ActionButtonReturn:
		case ZenbeMex.Drawing.ShapeType.ActionButtonDocument:
		case ZenbeMex.Drawing.ShapeType.ActionButtonSound:
		case ZenbeMex.Drawing.ShapeType.ActionButtonMovie:
		case ZenbeMex.Drawing.ShapeType.TextBox:
		case ZenbeMex.Drawing.ShapeType.SingleCornerSnipped:
		case ZenbeMex.Drawing.ShapeType.TopCornersSnipped:
		case ZenbeMex.Drawing.ShapeType.DiagonalCornersSnipped:
		case ZenbeMex.Drawing.ShapeType.TopCornersOneRoundedOneSnipped:
		case ZenbeMex.Drawing.ShapeType.SingleCornerRounded:
		case ZenbeMex.Drawing.ShapeType.TopCornersRounded:
		case ZenbeMex.Drawing.ShapeType.DiagonalCornersRounded:
			num3 = 21590;
			if (!MathUtil.efpr(num) && num2 / num > 2.0)
			{
				num3 = 10500;
			}
			// CurvedRightArrow, CurvedLeftArrow and FlowChartDocument set the tall case to 0
			// instead of 10500. This must run after the assignment above to take effect.
			switch (d.brbm())
			{
			case ZenbeMex.Drawing.ShapeType.CurvedRightArrow:
			case ZenbeMex.Drawing.ShapeType.CurvedLeftArrow:
			case ZenbeMex.Drawing.ShapeType.FlowChartDocument:
				if (!MathUtil.efpr(num) && num2 / num > 2.0)
				{
					num3 = 0;
				}
				break;
			}
			break;
		}
		// The third value mirrors the fourth on the other axis: width more than twice height gives
		// 10500, or 0 for CurvedUpArrow and CurvedDownArrow. Example: width 300, height 100 gives
		// a ratio of 3, so a FlowChartProcess ends with third 10500 and fourth 21590, because
		// height over width is only 0.33.
		var num4 = 21590;
		if (!MathUtil.efpr(num2) && num / num2 > 2.0)
		{
			num4 = ((ZenbeMex.Drawing.ShapeType.CurvedUpArrow != shapeType && ZenbeMex.Drawing.ShapeType.CurvedDownArrow != shapeType) ? 10500 : 0);
		}
		// Keys 4144 and 4143 are zeroed; 4145 takes num4 and 4146 takes num3.
		SetAdjustments(d, 0, 0, num4, num3);
	}

	/// <summary>
	/// The first value is 38100 when height exceeds twice the width, and the second is 38100 when
	/// width exceeds twice the height; otherwise each is 19050. EllipseRibbon2 later forces the
	/// first to 0 and the third and fourth to 38100, so only its second value depends on size.
	/// Example: EllipseRibbon at width 400, height 100 gets first 19050, second 38100, third 38100
	/// plus ComputeOffset(400, 100, 38100), and fourth 21590.
	/// </summary>
	private static void SetEllipseRibbonAdjustments(ShapeContext d)
	{
		ZenbeMex.Drawing.ShapeType shapeType = d.brbm();
		double num = d.brbd().Width;
		double num2 = d.brbd().Height;
		int num3 = ((!MathUtil.efpr(num2) && num / num2 > 2.0) ? 38100 : 19050);
		int num4 = ((!MathUtil.efpr(num) && num2 / num > 2.0) ? 38100 : 19050);
		if (ZenbeMex.Drawing.ShapeType.EllipseRibbon2 == shapeType)
		{
			num4 = 0;
		}
		int num5 = 38100;
		if (num > num2)
		{
			num5 += DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 38100);
		}
		// The offset added above is computed before this reset, so EllipseRibbon2 discards it.
		if (ZenbeMex.Drawing.ShapeType.EllipseRibbon2 == shapeType)
		{
			num5 = 38100;
		}
		int num6 = 21590;
		if (!MathUtil.efpr(num) && num2 / num > 2.0)
		{
			num6 = 10500;
		}
		if (ZenbeMex.Drawing.ShapeType.EllipseRibbon2 == shapeType)
		{
			num6 = 38100;
		}
		SetAdjustments(d, num4, num3, num5, num6);
	}

	/// <summary>
	/// The offset is always computed and added, then dropped for tall shapes; a square keeps it
	/// because the reset needs height strictly greater than width. The fourth value falls from
	/// 21590 to 10500 only when height exceeds twice the width.
	/// </summary>
	private static void SetMoonAdjustments(ShapeContext d)
	{
		double width = d.brbd().Width;
		double height = d.brbd().Height;
		int num = 38100 + DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 38100);
		if (height > width)
		{
			num = 38100;
		}
		int num2 = 21590;
		if (!MathUtil.efpr(width) && height / width > 2.0)
		{
			num2 = 10500;
		}
		SetAdjustments(d, 0, 0, num, num2);
	}

	/// <summary>
	/// Builds num, num2, num3 and num4 in one switch each and writes them in the order num3, num,
	/// num2, num4. Example: UpArrow at width 200, height 100 sets num to 38100, num2 to 0, num3 to
	/// 19050 and num4 to 21590, so keys 4144, 4143, 4145 and 4146 receive 19050, 38100, 0 and
	/// 21590. A type that a switch does not name keeps 0 there, except in the num2 switch, whose
	/// default gives 0 when wider than tall and 21590 otherwise.
	/// </summary>
	private static void SetArrowAdjustments(ShapeContext d)
	{
		ZenbeMex.Drawing.ShapeType shapeType = d.brbm();
		double height = d.brbd().Height;
		double width = d.brbd().Width;
		int num = 0;
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.DownArrow:
		case ZenbeMex.Drawing.ShapeType.UpArrow:
		case ZenbeMex.Drawing.ShapeType.UpDownArrow:
			num = ((!(width > height)) ? 19050 : 38100);
			break;
		case ZenbeMex.Drawing.ShapeType.NotchedRightArrow:
			num = 19050;
			break;
		}
		int num2 = 0;
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.UpArrow:
		case ZenbeMex.Drawing.ShapeType.UpDownArrow:
			num2 = ((!(width > height)) ? 38100 : 0);
			break;
		case ZenbeMex.Drawing.ShapeType.StripedRightArrow:
			num2 = 38100;
			break;
		case ZenbeMex.Drawing.ShapeType.NotchedRightArrow:
			// When taller than wide this gives 38100; otherwise it gives 10500 when width exceeds
			// twice the height, else 21590, so a square takes 21590.
			num2 = ((!(height > width)) ? ((!MathUtil.efpr(height) && width / height > 2.0) ? 10500 : 21590) : 38100);
			break;
		case ZenbeMex.Drawing.ShapeType.BentUpArrow:
		case ZenbeMex.Drawing.ShapeType.BentArrow:
			// BentArrow starts at 21590 and BentUpArrow at 38100; a width over twice the height
			// lowers them to 10500 and 29500.
			num2 = ((shapeType != ZenbeMex.Drawing.ShapeType.BentArrow) ? 38100 : 21590);
			if (!MathUtil.efpr(height) && width / height > 2.0)
			{
				num2 = ((shapeType != ZenbeMex.Drawing.ShapeType.BentArrow) ? 29500 : 10500);
			}
			break;
		default:
			num2 = ((!(width > height)) ? 21590 : 0);
			break;
		}
		int num3 = 0;
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.StripedRightArrow:
		case ZenbeMex.Drawing.ShapeType.NotchedRightArrow:
			num3 = ((!(height > width)) ? 19050 : 38100);
			break;
		case ZenbeMex.Drawing.ShapeType.UpArrow:
		case ZenbeMex.Drawing.ShapeType.UpDownArrow:
		case ZenbeMex.Drawing.ShapeType.BentUpArrow:
			num3 = 19050;
			break;
		}
		int num4 = 0;
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.UpArrow:
			num4 = 21590;
			break;
		case ZenbeMex.Drawing.ShapeType.DownArrow:
		case ZenbeMex.Drawing.ShapeType.UpDownArrow:
		case ZenbeMex.Drawing.ShapeType.StripedRightArrow:
		case ZenbeMex.Drawing.ShapeType.NotchedRightArrow:
			num4 = 38100;
			break;
		case ZenbeMex.Drawing.ShapeType.BentUpArrow:
		case ZenbeMex.Drawing.ShapeType.BentArrow:
			num4 = 21590;
			if (!MathUtil.efpr(width) && height / width > 2.0)
			{
				num4 = 10500;
			}
			break;
		}
		SetAdjustments(d, num3, num, num2, num4);
	}

	/// <summary>
	/// num0 is 19050 only for WedgeEllipseCallout. num starts at 21590, plus an offset scaled from
	/// 5715 when wider than tall, and is replaced for the ellipse, cloud and 90 types. b and num5
	/// grow linearly with height and width. The values are written as 4144 = num0, 4143 = num5,
	/// 4145 = num and 4146 = b.
	/// </summary>
	private static void SetCalloutAdjustments(ShapeContext d)
	{
		ZenbeMex.Drawing.Shape shape = d.brbd();
		double width = shape.Width;
		double height = shape.Height;
		ZenbeMex.Drawing.ShapeType shapeType = d.brbm();
		int num0 = ((shapeType == ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout) ? 19050 : 0);
		int num = 21590;
		if (width > height)
		{
			num += DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 5715);
		}
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout:
		case ZenbeMex.Drawing.ShapeType.CloudCallout:
		case ZenbeMex.Drawing.ShapeType.Callout90:
		case ZenbeMex.Drawing.ShapeType.BorderCallout90:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout90:
		{
			// Cloud and wedge-ellipse start from 38100 and subtract an offset scaled from 38100;
			// the three 90 types start from 21590 and subtract one scaled from 10500. The offset
			// added just above is discarded for these types.
			bool flag = shapeType == ZenbeMex.Drawing.ShapeType.CloudCallout || shapeType == ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout;
			num = ((!flag) ? 21590 : 38100);
			if (width > height)
			{
				num -= DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, (!flag) ? 10500 : 38100);
			}
			break;
		}
		}
		// Of the callouts that ApplyShapeGeometry sends here, only Callout1 and Callout2 reach the
		// default 2142; the rest use 1428.
		int num2;
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.Callout3:
		case ZenbeMex.Drawing.ShapeType.AccentCallout1:
		case ZenbeMex.Drawing.ShapeType.AccentCallout2:
		case ZenbeMex.Drawing.ShapeType.AccentCallout3:
		case ZenbeMex.Drawing.ShapeType.BorderCallout1:
		case ZenbeMex.Drawing.ShapeType.BorderCallout2:
		case ZenbeMex.Drawing.ShapeType.BorderCallout3:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout1:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout2:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout3:
		case ZenbeMex.Drawing.ShapeType.WedgeRectCallout:
		case ZenbeMex.Drawing.ShapeType.WedgeRRectCallout:
		case ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout:
		case ZenbeMex.Drawing.ShapeType.CloudCallout:
		case ZenbeMex.Drawing.ShapeType.Callout90:
		case ZenbeMex.Drawing.ShapeType.BorderCallout90:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout90:
			num2 = 1428;
			break;
		default:
			num2 = 2142;
			break;
		}
		int num3 = 38100;
		if (shapeType == ZenbeMex.Drawing.ShapeType.WedgeRectCallout || shapeType == ZenbeMex.Drawing.ShapeType.WedgeRRectCallout || shapeType == ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout || shapeType == ZenbeMex.Drawing.ShapeType.CloudCallout)
		{
			num3 = 76200;
		}
		// Example: a Callout1 40 high gives 38100 + 40 × 2142 = 123780; a WedgeRectCallout 40 high
		// gives 76200 + 40 × 1428 = 133320.
		int b = (int)Math.Round(num3 + height * num2);
		int num4 = 0;
		switch (shapeType)
		{
		case ZenbeMex.Drawing.ShapeType.Callout1:
		case ZenbeMex.Drawing.ShapeType.AccentCallout1:
		case ZenbeMex.Drawing.ShapeType.BorderCallout1:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout1:
		case ZenbeMex.Drawing.ShapeType.Callout90:
		case ZenbeMex.Drawing.ShapeType.BorderCallout90:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout90:
			num4 = 4762;
			break;
		case ZenbeMex.Drawing.ShapeType.Callout2:
		case ZenbeMex.Drawing.ShapeType.AccentCallout2:
		case ZenbeMex.Drawing.ShapeType.BorderCallout2:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout2:
			num4 = 6123;
			break;
		case ZenbeMex.Drawing.ShapeType.Callout3:
		case ZenbeMex.Drawing.ShapeType.AccentCallout3:
		case ZenbeMex.Drawing.ShapeType.BorderCallout3:
		case ZenbeMex.Drawing.ShapeType.AccentBorderCallout3:
			num4 = 2041;
			break;
		}
		// Example: a Callout1 100 wide gives 19050 + 100 × 4762 = 495250. The switch below then
		// replaces the result with 0 for the two wedge rectangle types and 19050 for wedge ellipse
		// and cloud.
		int num5 = (int)Math.Round(19050.0 + width * num4);
		switch (d.brbm())
		{
		case ZenbeMex.Drawing.ShapeType.WedgeRectCallout:
		case ZenbeMex.Drawing.ShapeType.WedgeRRectCallout:
			num5 = 0;
			break;
		case ZenbeMex.Drawing.ShapeType.WedgeEllipseCallout:
		case ZenbeMex.Drawing.ShapeType.CloudCallout:
			num5 = 19050;
			break;
		}
		SetAdjustments(d, num0, num5, num, b);
	}

	/// <summary>
	/// Star, Arrow and ThickArrow use base 38100 with offset scale 19050. StraightConnector1 uses
	/// 59690 for both, and all others use base 19050 with scale 9050. Except for Star, the writes
	/// after the early return overwrite keys 4143 and 4144, so only 4145 and 4146 keep the
	/// symmetric values, and Wave and FoldedCorner also overwrite one of those two.
	/// </summary>
	private static void SetBasicShapeAdjustments(ShapeContext d)
	{
		ZenbeMex.Drawing.Shape shape = d.brbd();
		ZenbeMex.Drawing.ShapeType shapeType = d.brbm();
		if (shapeType == ZenbeMex.Drawing.ShapeType.Star || shapeType == ZenbeMex.Drawing.ShapeType.Arrow || shapeType == ZenbeMex.Drawing.ShapeType.ThickArrow)
		{
			SetSymmetricAdjustments(d, 38100, 19050);
		}
		else if (shapeType == ZenbeMex.Drawing.ShapeType.StraightConnector1)
		{
			SetSymmetricAdjustments(d, 59690, 59690);
		}
		else
		{
			SetSymmetricAdjustments(d, 19050, 9050);
		}
		if (shapeType == ZenbeMex.Drawing.ShapeType.Star)
		{
			return;
		}
		if (shapeType == ZenbeMex.Drawing.ShapeType.Wave || shapeType == ZenbeMex.Drawing.ShapeType.FoldedCorner)
		{
			// A wider Wave or FoldedCorner sets key 4146 to 19050; otherwise key 4145 is set,
			// including for a square.
			if (shape.Width > shape.Height)
			{
				shape.fekm(4146, 19050);
			}
			else
			{
				shape.fekm(4145, 19050);
			}
		}
		// Key 4144 becomes 19050 for an Arrow or ThickArrow at least as wide as tall and 38100 for
		// a taller one; every other type gets 0, and key 4143 is set to 0 on this path.
		int num = 0;
		if (shapeType == ZenbeMex.Drawing.ShapeType.Arrow || shapeType == ZenbeMex.Drawing.ShapeType.ThickArrow)
		{
			num = ((shape.Width >= shape.Height) ? 19050 : 38100);
		}
		shape.fekm(4143, 0);
		shape.fekm(4144, num);
	}

	/// <summary>
	/// The default call writes all four keys, so it must come first or it would undo the override.
	/// Key 4146 then becomes 31115, plus UnitConverter.dprz(height / 10.5) when height exceeds 3.5.
	/// Example: height 21 adds dprz(2.0), and height 3.5 keeps 31115.
	/// </summary>
	private static void SetBalloonAdjustments(ShapeContext d)
	{
		SetDefaultAdjustments(d);
		ZenbeMex.Drawing.Shape shape = d.brbd();
		int p = 31115;
		if (shape.Height > 3.5)
		{
			p += UnitConverter.dprz(shape.Height / 10.5);
		}
		shape.fekm(4146, p);
	}

	/// <summary>
	/// Seal4 picks num2 and num3 by orientation: taller gives num2 19050, wider gives num3 19050,
	/// and a square gets 38100 for both. Other seals use 38100 only when the relevant side exceeds
	/// twice the other. The values are written as 4144 = num3, 4143 = num2, 4145 = num6 and 4146 =
	/// num7.
	/// </summary>
	private static void SetSealAdjustments(ShapeContext d)
	{
		double width = d.brbd().Width;
		double height = d.brbd().Height;
		int num2;
		int num3;
		if (d.brbm() == ZenbeMex.Drawing.ShapeType.Seal4)
		{
			num2 = ((width < height) ? 19050 : 38100);
			num3 = ((width > height) ? 19050 : 38100);
		}
		else
		{
			num2 = ((!MathUtil.efpr(height) && width / height > 2.0) ? 38100 : 19050);
			num3 = ((!MathUtil.efpr(width) && height / width > 2.0) ? 38100 : 19050);
		}
		// Seal subtracts an offset scaled from 19050 from 25400 only when taller, and adds it to
		// 38100 when wider but subtracts it otherwise, a square included. Seal4 uses 0 or a
		// negative offset for num6 and 38100 or 38100 minus an offset scaled from 10500 for num7,
		// taking the offset forms unless wider. The remaining seal types start both at 38100 and
		// subtract an offset scaled from 38100 from num6 when wider or from num7 when taller.
		int num6;
		int num7;
		if (d.brbm() == ZenbeMex.Drawing.ShapeType.Seal)
		{
			int num4 = DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 19050);
			num6 = 25400;
			num6 -= ((width < height) ? num4 : 0);
			num7 = 38100;
			num7 += ((width > height) ? num4 : (-num4));
		}
		else if (d.brbm() == ZenbeMex.Drawing.ShapeType.Seal4)
		{
			num6 = ((width > height) ? 0 : (-DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 38100)));
			num7 = ((width > height) ? 38100 : (38100 - DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 10500)));
		}
		else
		{
			num6 = 38100;
			num6 -= ((width > height) ? DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 38100) : 0);
			num7 = 38100;
			num7 -= ((width < height) ? DrawingConverters.ComputeOffset(d.brbd().Width, d.brbd().Height, 38100) : 0);
		}
		SetAdjustments(d, num3, num2, num6, num7);
	}

	private static void SetDefaultAdjustments(ShapeContext drawing)
	{
		SetAdjustments(drawing, 0, 0, 19050, 19050);
	}

	/// <summary>
	/// Parameters map to keys out of order: adjustment1 goes to 4144, adjustment2 to 4143,
	/// adjustment3 to 4145 and adjustment4 to 4146. Each call overwrites all four keys, so any fekm
	/// call meant to override one of them must come after it.
	/// </summary>
	private static void SetAdjustments(ShapeContext drawing, int adjustment1, int adjustment2, int adjustment3, int adjustment4)
	{
		ZenbeMex.Drawing.Shape shape = drawing.brbd();
		shape.fekm(4144, adjustment1);
		shape.fekm(4143, adjustment2);
		shape.fekm(4146, adjustment4);
		shape.fekm(4145, adjustment3);
	}

	/// <summary>
	/// Moves two values up and two down by the same offset from ComputeOffset(width, height,
	/// scaledAdjustment). Example: base 19050 with an offset of 500 puts 4143 and 4145 at 19550 and
	/// 4144 and 4146 at 18550; a negative offset reverses the direction.
	/// </summary>
	private static void SetSymmetricAdjustments(ShapeContext drawing, int defaultAdjustment, int scaledAdjustment)
	{
		int num = DrawingConverters.ComputeOffset(drawing.brbd().Width, drawing.brbd().Height, scaledAdjustment);
		int num2 = defaultAdjustment;
		int num3 = defaultAdjustment;
		int num4 = defaultAdjustment;
		int num5 = defaultAdjustment;
		if (num != 0)
		{
			num2 += num;
			num3 += num;
			num4 -= num;
			num5 -= num;
		}
		SetAdjustments(drawing, num4, num2, num3, num5);
	}
}
