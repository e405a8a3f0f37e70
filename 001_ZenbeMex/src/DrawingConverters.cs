/*
 * Stateless conversions between shape and drawing enumerations, plus small geometry helpers. The
 * orientation and flow pair and the anchor pair are not exact inverses: several values collapse
 * onto one, and unknown values fall back to Horizontal or Top. The remaining methods rescale
 * gradient stops, map grid positions to half-unit offsets and compute a signed ratio offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;

internal static class DrawingConverters
{
  /// <summary>
  /// ExcludedNode values become null, and everything else, null included, passes through unchanged.
  /// </summary>
  internal static object FilterFcs(object value)
  {
    if (!(value is ExcludedNode))
    {
      return value;
    }
    return null;
  }

  internal static LayoutFlow ToLayoutFlow(ShapeTextOrientation orientation, bool isIdeographic)
  {
    // The ideographic flag overrides the orientation, so even Horizontal yields
    // HorizontalIdeographic.
    if (isIdeographic)
    {
      return LayoutFlow.HorizontalIdeographic;
    }
    switch (orientation)
    {
      case ShapeTextOrientation.Horizontal:
        return LayoutFlow.Horizontal;
      case ShapeTextOrientation.Downward:
      case ShapeTextOrientation.VerticalRotatedFarEast:
        return LayoutFlow.Vertical;
      case ShapeTextOrientation.VerticalFarEast:
      case ShapeTextOrientation.WordArtVertical:
      case ShapeTextOrientation.WordArtVerticalRightToLeft:
        return LayoutFlow.TopToBottomIdeographic;
      case ShapeTextOrientation.Upward:
        return LayoutFlow.BottomToTop;
      default:
        return LayoutFlow.Horizontal;
    }
  }

  internal static ShapeTextOrientation ToTextOrientation(LayoutFlow flow)
  {
    switch (flow)
    {
      case LayoutFlow.Horizontal:
        return ShapeTextOrientation.Horizontal;
      // TopToBottom also becomes Downward, which ToLayoutFlow maps to Vertical, so TopToBottom
      // does not survive a round trip.
      case LayoutFlow.TopToBottom:
      case LayoutFlow.Vertical:
        return ShapeTextOrientation.Downward;
      case LayoutFlow.TopToBottomIdeographic:
        return ShapeTextOrientation.VerticalFarEast;
      case LayoutFlow.BottomToTop:
        return ShapeTextOrientation.Upward;
      default:
        return ShapeTextOrientation.Horizontal;
    }
  }

  internal static TextBoxAnchor ToTextBoxAnchor(OpaqueBand band)
  {
    switch (band)
    {
      case OpaqueBand.Bottom:
        return TextBoxAnchor.Bottom;
      case OpaqueBand.Top:
        return TextBoxAnchor.Top;
      case OpaqueBand.Middle:
        return TextBoxAnchor.Middle;
      // Distributed has no matching anchor and is treated as Top.
      case OpaqueBand.Distributed:
      default:
        return TextBoxAnchor.Top;
    }
  }

  internal static OpaqueBand ToAnchorCode(TextBoxAnchor anchor)
  {
    switch (anchor)
    {
      case TextBoxAnchor.Bottom:
        return OpaqueBand.Bottom;
      case TextBoxAnchor.Top:
        return OpaqueBand.Top;
      case TextBoxAnchor.Middle:
        return OpaqueBand.Middle;
      // Centered and baseline variants lose that detail and become Top.
      case TextBoxAnchor.TopCentered:
      case TextBoxAnchor.BottomCentered:
      case TextBoxAnchor.TopBaseline:
      case TextBoxAnchor.BottomBaseline:
      case TextBoxAnchor.TopCenteredBaseline:
      case TextBoxAnchor.BottomCenteredBaseline:
      default:
        return OpaqueBand.Top;
    }
  }

  internal static GradientStopInfo[] ConvertWrapPoints(IList<GradientStop> stops, IThemeResolver themeResolver)
  {
    GradientStopInfo[] result = new GradientStopInfo[stops.Count];
    for (int i = 0; i < stops.Count; i++)
    {
      GradientStop stop = stops[i];
      GradientStopInfo info = new GradientStopInfo();
      info.Color = stop.GetColor().Resolve(themeResolver, null);
      // The stop position is rescaled so that 100000 maps to 65536, so a position of 50000 gives
      // 0.5 * 65536 = 32768.
      info.Position = MathUtil.RoundToInt((double)NumberFormatter2.ToInt32(stop.GetPosition()) / 100000.0 * 65536.0);
      result[i] = info;
    }
    return result;
  }

  internal static PointF ToPointOffset(GridPosition position)
  {
    // Offsets are half-unit steps from the center, with y growing downward: TopLeft is (-0.5,
    // -0.5) and BottomRight is (0.5, 0.5).
    switch (position)
    {
      case GridPosition.TopLeft:
        return new PointF(-0.5f, -0.5f);
      case GridPosition.Top:
        return new PointF(0f, -0.5f);
      case GridPosition.TopRight:
        return new PointF(0.5f, -0.5f);
      case GridPosition.Left:
        return new PointF(-0.5f, 0f);
      case GridPosition.Center:
      case GridPosition.Unspecified:
        return new PointF(0f, 0f);
      case GridPosition.Right:
        return new PointF(0.5f, 0f);
      case GridPosition.BottomLeft:
        return new PointF(-0.5f, 0.5f);
      case GridPosition.Bottom:
        return new PointF(0f, 0.5f);
      case GridPosition.BottomRight:
        return new PointF(0.5f, 0.5f);
      default:
        return PointF.Empty;
    }
  }

  internal static int ComputeOffset(double first, double second, int range)
  {
    int offset = 0;
    // Values that MathUtil.AreEqual treats as equal give 0. Otherwise the result grows with how
    // far the smaller value falls short of the larger, and it is positive when first is larger:
    // first 4, second 3 and range 100 give round((1 - 0.75) * 100) = 25, and swapping the two
    // gives -25.
    if (MathUtil.AreEqual(first, second))
    {
      return 0;
    }
    if (first > second)
    {
      offset = (int)Math.Round((1.0 - second / first) * (double)range);
    }
    else
    {
      offset = (int)Math.Round((1.0 - first / second) * -(double)range);
    }
    return offset;
  }
}
