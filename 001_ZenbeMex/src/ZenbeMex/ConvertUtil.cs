/*
 * Converts values between the shape model and DrawingML: text orientation, vertical anchoring,
 * gradient stops, tile alignment and soft-edge radius. Each conversion is a separate static
 * function, and no state is shared between them. The orientation pair and the anchor pair map in
 * opposite directions, but several inputs collapse onto one output. A round trip can therefore
 * change the value: VerticalRotatedFarEast becomes Vertical, which comes back as Downward.
 * Gradient positions are rescaled so that a position value of 100000 corresponds to 65536.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.DrawingML;
using ZenbeMex.Internal.DrawingML;

namespace ZenbeMex
{
    /// <summary>
    /// Utilities to facilitate conversion of MS Word classes into DrawingML classes
    /// </summary>
    public static partial class ConvertUtil
    {
        /// <summary>
        /// Filters out OfficeArtExtension instances.
        /// </summary>
        /// <param name="extension">extension to check</param>
        /// <returns>Null, if extension is an OfficeArtExtension. Otherwise, returns extension as is</returns>
        internal static object ToOfficeArtExtensionOrNull(object extension) => extension is OfficeArtExtension ? null : extension;

        /// <summary>
        /// Converts ZenbeMex.Shape.TextLayout structure to
        /// ZenbeMex.Drawing.EastAsianLayout attributes.
        /// </summary>
        internal static LayoutFlow ShapeTextLayoutToLayoutFlow(ShapeTextOrientation orientation, bool isVertical)
        {
            // The vertical flag overrides the orientation, so any orientation gives
            // HorizontalIdeographic when it is set. The switch below only runs for non-vertical
            // layout.
            if (isVertical)
                return LayoutFlow.HorizontalIdeographic;

            switch (orientation)
            {
                case ShapeTextOrientation.Horizontal:
                    return LayoutFlow.Horizontal;

                case ShapeTextOrientation.Downward:
                // VerticalRotatedFarEast shares Vertical with Downward, so
                // LayoutFlowToShapeTextOrientation turns it back into Downward.
                case ShapeTextOrientation.VerticalRotatedFarEast:
                    return LayoutFlow.Vertical;

                case ShapeTextOrientation.VerticalFarEast:
                case ShapeTextOrientation.WordArtVertical:
                case ShapeTextOrientation.WordArtVerticalRightToLeft:
                    // All three orientations become TopToBottomIdeographic, and the reverse
                    // mapping returns VerticalFarEast for each of them.
                    return LayoutFlow.TopToBottomIdeographic;

                case ShapeTextOrientation.Upward:
                    return LayoutFlow.BottomToTop;

                default:
                    // Orientations not listed fall back to Horizontal rather than throwing.
                    return LayoutFlow.Horizontal;
            }
        }

        /// <summary>
        /// Converts ZenbeMex.Drawing.EastAsianLayout attributes to 
        /// ZenbeMex.Shape.TextLayout structure.
        /// </summary>
        internal static ShapeTextOrientation LayoutFlowToShapeTextOrientation(LayoutFlow flow)
        {
            // HorizontalIdeographic has no case and reaches the default. The flow that
            // ShapeTextLayoutToLayoutFlow produces for vertical text therefore comes back as
            // Horizontal.
            switch (flow)
            {
                case LayoutFlow.Horizontal:
                    return ShapeTextOrientation.Horizontal;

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

        /// <summary>
        /// Converts VerticalTextAlignment to TextBoxAnchor type.
        /// </summary>
        internal static TextBoxAnchor ToTextBoxAnchor(VerticalTextAlignment vta)
        {
            switch (vta)
            {
                case VerticalTextAlignment.Bottom:
                    return TextBoxAnchor.Bottom;
                case VerticalTextAlignment.Top:
                    return TextBoxAnchor.Top;
                case VerticalTextAlignment.Center:
                    return TextBoxAnchor.Middle;
                // Distributed has no anchor of its own here and is treated like Top.
                case VerticalTextAlignment.Distributed:
                default:
                    return TextBoxAnchor.Top;
            }
        }

        /// <summary>
        /// Converts TextBoxAnchor to VerticalTextAlignment.
        /// </summary>
        internal static VerticalTextAlignment ToVerticalTextAlignment(TextBoxAnchor anchorType)
        {
            switch (anchorType)
            {
                case TextBoxAnchor.Bottom:
                    return VerticalTextAlignment.Bottom;
                case TextBoxAnchor.Top:
                    return VerticalTextAlignment.Top;
                case TextBoxAnchor.Middle:
                    return VerticalTextAlignment.Center;
                // The centered and baseline anchors, including the Bottom variants, all become
                // Top. Only Bottom, Top and Middle keep their meaning through this conversion.
                case TextBoxAnchor.TopCentered:
                case TextBoxAnchor.BottomCentered:
                case TextBoxAnchor.TopBaseline:
                case TextBoxAnchor.BottomBaseline:
                case TextBoxAnchor.TopCenteredBaseline:
                case TextBoxAnchor.BottomCenteredBaseline:
                default:
                    return VerticalTextAlignment.Top;
            }
        }

        internal static GradientStop[] ColorsToGradientStops(
            IList<ColorStop> colors, RenderContext context)
        {
            // Produces one stop per input color, in the same order; an empty list yields an empty
            // array.
            GradientStop[] stops = new GradientStop[colors.Count];
            for (int i = 0; i < colors.Count; i++)
            {
                ColorStop c = colors[i];
                var s = new GradientStop();
                // The color is resolved against the render context, with null passed as the second
                // argument.
                s.Color = c.Color.GetColor(context, null);
                // Example: a position value of 50000 gives 50000 / 100000 × 65536 = 32768. That
                // result is passed through Geometry.Limit before it is stored.
                s.Position = Geometry.Limit(PositionUtil.GetValue(c.Position) / 100000.0 * 65536);
                stops[i] = s;
            }

            return stops;
        }

        internal static PointF PositionTypeToPoint(TilePositionType position)
        {
            // The offsets are fractions of the size measured from the center. -0.5 is the left or
            // top edge and 0.5 is the right or bottom edge, with y growing downward.
            switch (position)
            {
                case TilePositionType.TopLeftCorner:
                    return new PointF(-0.5f, -0.5f);
                case TilePositionType.TopCenter:
                    return new PointF(0, -0.5f);
                case TilePositionType.TopRightCorner:
                    return new PointF(0.5f, -0.5f);
                case TilePositionType.MiddleLeft:
                    return new PointF(-0.5f, 0);
                case TilePositionType.MiddleAlignment:
                case TilePositionType.Middle:
                    return new PointF(0, 0);
                case TilePositionType.MiddleRight:
                    return new PointF(0.5f, 0);
                case TilePositionType.BottomLeftCorner:
                    return new PointF(-0.5f, 0.5f);
                case TilePositionType.BottomCenter:
                    return new PointF(0, 0.5f);
                case TilePositionType.BottomRightCorner:
                    return new PointF(0.5f, 0.5f);
                default:
                    // Unknown positions return PointF.Empty, which is (0, 0), the same value as
                    // the center cases.
                    return PointF.Empty;
            }
        }

        internal static int BlurAmountToSoftEdgeRadius(double rectScale, double srcScale, int blurRadius)
        {
            int result = 0;
            // Equal scales, as judged by Geometry.Equals, give a radius of 0.
            if (Geometry.Equals(rectScale, srcScale))
                return result;

            // The sign shows which scale is larger, and the size grows with the ratio between
            // them. Example: rectScale 2, srcScale 1, blurRadius 10 gives (1 − 0.5) × 10 = 5. With
            // the scales swapped the result is (1 − 0.5) × −10 = −5.
            if (rectScale > srcScale)
                result = (int)Math.Round((1 - srcScale / rectScale) * blurRadius);
            else
                result = (int)Math.Round((1 - rectScale / srcScale) * -blurRadius);

            return result;
        }
    }
}
