/*
 * Static conversions between two sets of text-layout values: layout flow and text orientation,
 * text-box anchor and anchor code. It also builds gradient stop arrays, gives a half-unit offset
 * for each alignment, and works out a signed offset from a width-to-height ratio. The conversions
 * are not exact inverses: several inputs fold into one output, and unknown values fall back to a
 * default.
 */
using System;
using System.Drawing;

internal static class TextLayoutConverter
{
	/// <summary>
	/// Turns the EmptyMarker2 marker into null and returns any other value unchanged.
	/// </summary>
	internal static object NullIfBtr(object value)
	{
		if (!(value is EmptyMarker2))
		{
			return value;
		}
		return null;
	}

	internal static ZenbeMex.Drawing.LayoutFlow ToLayoutFlow(ZenbeMex.Drawing.ShapeTextOrientation orientation, bool isIdeographic)
	{
		// The ideographic flag overrides the orientation.
		if (isIdeographic)
		{
			return ZenbeMex.Drawing.LayoutFlow.HorizontalIdeographic;
		}
		switch (orientation)
		{
		case ZenbeMex.Drawing.ShapeTextOrientation.Horizontal:
			return ZenbeMex.Drawing.LayoutFlow.Horizontal;
		case ZenbeMex.Drawing.ShapeTextOrientation.Downward:
		case ZenbeMex.Drawing.ShapeTextOrientation.VerticalRotatedFarEast:
			// Two orientations map here, so a round trip is lossy: VerticalRotatedFarEast becomes
			// Vertical, and then Downward on the way back.
			return ZenbeMex.Drawing.LayoutFlow.Vertical;
		case ZenbeMex.Drawing.ShapeTextOrientation.VerticalFarEast:
		case ZenbeMex.Drawing.ShapeTextOrientation.WordArtVertical:
		case ZenbeMex.Drawing.ShapeTextOrientation.WordArtVerticalRightToLeft:
			return ZenbeMex.Drawing.LayoutFlow.TopToBottomIdeographic;
		case ZenbeMex.Drawing.ShapeTextOrientation.Upward:
			return ZenbeMex.Drawing.LayoutFlow.BottomToTop;
		default:
			return ZenbeMex.Drawing.LayoutFlow.Horizontal;
		}
	}

	internal static ZenbeMex.Drawing.ShapeTextOrientation ToTextOrientation(ZenbeMex.Drawing.LayoutFlow flow)
	{
		switch (flow)
		{
		case ZenbeMex.Drawing.LayoutFlow.Horizontal:
			return ZenbeMex.Drawing.ShapeTextOrientation.Horizontal;
		case ZenbeMex.Drawing.LayoutFlow.TopToBottom:
		// TopToBottom and Vertical both map to Downward.
		case ZenbeMex.Drawing.LayoutFlow.Vertical:
			return ZenbeMex.Drawing.ShapeTextOrientation.Downward;
		case ZenbeMex.Drawing.LayoutFlow.TopToBottomIdeographic:
			return ZenbeMex.Drawing.ShapeTextOrientation.VerticalFarEast;
		case ZenbeMex.Drawing.LayoutFlow.BottomToTop:
			return ZenbeMex.Drawing.ShapeTextOrientation.Upward;
		default:
			return ZenbeMex.Drawing.ShapeTextOrientation.Horizontal;
		}
	}

	internal static ZenbeMex.Drawing.TextBoxAnchor ToTextBoxAnchor(AnchorCode anchor)
	{
		switch (anchor)
		{
		case AnchorCode.Top:
			return ZenbeMex.Drawing.TextBoxAnchor.Top;
		case AnchorCode.Middle:
			return ZenbeMex.Drawing.TextBoxAnchor.Middle;
		case AnchorCode.Bottom:
			return ZenbeMex.Drawing.TextBoxAnchor.Bottom;
		default:
			return ZenbeMex.Drawing.TextBoxAnchor.Top;
		}
	}

	internal static AnchorCode ToAnchorCode(ZenbeMex.Drawing.TextBoxAnchor anchor)
	{
		switch (anchor)
		{
		case ZenbeMex.Drawing.TextBoxAnchor.Top:
			return AnchorCode.Top;
		case ZenbeMex.Drawing.TextBoxAnchor.Middle:
			return AnchorCode.Middle;
		case ZenbeMex.Drawing.TextBoxAnchor.Bottom:
			return AnchorCode.Bottom;
		// The centered and baseline anchors have no anchor code of their own and become Top.
		case ZenbeMex.Drawing.TextBoxAnchor.TopCentered:
		case ZenbeMex.Drawing.TextBoxAnchor.BottomCentered:
		case ZenbeMex.Drawing.TextBoxAnchor.TopBaseline:
		case ZenbeMex.Drawing.TextBoxAnchor.BottomBaseline:
		case ZenbeMex.Drawing.TextBoxAnchor.TopCenteredBaseline:
		case ZenbeMex.Drawing.TextBoxAnchor.BottomCenteredBaseline:
		default:
			return AnchorCode.Top;
		}
	}

	internal static CellInfo[] ToGradientStops(System.Collections.Generic.IList<GradientStop> stops, ColorContext context)
	{
		CellInfo[] array = new CellInfo[stops.Count];
		for (int i = 0; i < stops.Count; i++)
		{
			GradientStop stop = stops[i];
			CellInfo info = new CellInfo();
			info.Color = stop.GetColor().Resolve(context, null);
			// Divides the converted position by 100000 and scales it by 65536; a value of 50000
			// gives 0.5 * 65536 = 32768.
			info.Position = MathUtil.RoundToInt(AngleConverter.ToValue(stop.GetPosition()) / 100000.0 * 65536.0);
			array[i] = info;
		}
		return array;
	}

	internal static PointF GetAnchorOffset(AlignmentCode alignment)
	{
		// Gives the offset from the center in half units: negative x for left, negative y for top.
		// Justified is treated the same as Center.
		switch (alignment)
		{
		case AlignmentCode.TopLeft:
			return new PointF(-0.5f, -0.5f);
		case AlignmentCode.Top:
			return new PointF(0f, -0.5f);
		case AlignmentCode.TopRight:
			return new PointF(0.5f, -0.5f);
		case AlignmentCode.Left:
			return new PointF(-0.5f, 0f);
		case AlignmentCode.Center:
		case AlignmentCode.Justified:
			return new PointF(0f, 0f);
		case AlignmentCode.Right:
			return new PointF(0.5f, 0f);
		case AlignmentCode.BottomLeft:
			return new PointF(-0.5f, 0.5f);
		case AlignmentCode.Bottom:
			return new PointF(0f, 0.5f);
		case AlignmentCode.BottomRight:
			return new PointF(0.5f, 0.5f);
		default:
			// An alignment not listed above gets a zero offset.
			return PointF.Empty;
		}
	}

	/// <summary>
	/// Returns 0 when the sides are equal. Otherwise it returns (1 - shorter/longer) * scale,
	/// positive when width is larger and negative when height is larger: 200 x 100 with scale 1000
	/// gives 500, and 100 x 200 gives -500.
	/// </summary>
	internal static int ComputeRatioOffset(double width, double height, int scale)
	{
		int result = 0;
		if (MathUtil.AreEqual(width, height))
		{
			return result;
		}
		if (width > height)
		{
			return (int)System.Math.Round((1.0 - height / width) * (double)scale);
		}
		return (int)System.Math.Round((1.0 - width / height) * (double)(-scale));
	}
}
