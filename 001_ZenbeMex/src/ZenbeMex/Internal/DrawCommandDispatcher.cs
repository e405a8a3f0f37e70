/*
 * Maps raster operation codes to drawing calls on a ShapeDrawer and clamps transformed rectangles
 * to a pixel area. PaintShape handles the three plain copy codes that IsClipCommand recognises,
 * while PaintShapeSafe handles codes that combine source or pattern. Any code a method does not
 * list draws nothing.
 */
using System.Drawing;

namespace ZenbeMex.Internal;

internal static class DrawCommandDispatcher
{
    public static void PaintShape(
      IBoundsProvider2 source,
      ShapeDrawer drawer,
      byte[] imageData)
    {
      switch (source.GetOperation())
      {
        // Source copy draws the image only when the source reports one; imageData itself is not
        // checked here.
        case ColorCode.SrcCopy:
          if (!source.HasImage())
            break;
          drawer.PlaceImage(source.GetSourceBounds(), source.GetDestinationBounds(), imageData);
          break;
        case ColorCode.PatCopy:
          drawer.PlaceRectangle(source.GetDestinationBounds());
          break;
        // Destination copy leaves the target unchanged, so nothing is drawn.
        case ColorCode.DstCopy:
          break;
      }
    }

    public static void PaintShapeSafe(IBoundsProvider2 source, ShapeDrawer drawer, byte[] imageData)
    {
      switch (source.GetOperation())
      {
        case ColorCode.SrcErase:
        case ColorCode.SrcInvert:
        case ColorCode.SrcAnd:
        case ColorCode.MergePaint:
        case ColorCode.SrcPaint:
          // These source-based codes are skipped when no image bytes were supplied.
          if (imageData == null)
            break;
          drawer.PlaceImage(source.GetSourceBounds(), source.GetDestinationBounds(), imageData);
          break;
        case ColorCode.PatInvert:
        case ColorCode.PatAnd:
          drawer.PlaceRectangle(source.GetDestinationBounds());
          break;
      }
    }

    public static bool IsClipCommand(ColorCode code)
    {
      switch (code)
      {
        case ColorCode.DstCopy:
        case ColorCode.SrcCopy:
        case ColorCode.PatCopy:
          return true;
        default:
          return false;
      }
    }

    public static bool IsSpecialKind(GeometryKind kind)
    {
      switch (kind)
      {
        case GeometryKind.Arc:
        case GeometryKind.Chord:
        case GeometryKind.Pie:
        case GeometryKind.Polygon:
          return true;
        default:
          return false;
      }
    }

    public static Rectangle ClampToBounds(RectangleF bounds, TransformMatrix transform, Size size)
    {
      RectangleF transformed = transform.TransformBounds(bounds);
      // Each edge is floored and clamped to 0..size. With a width of 8, a transformed span from
      // -3.5 to 10.2 becomes 0..8, while one from 12 to 15 collapses to 8..8 and yields
      // Rectangle.Empty.
      int left = MathUtil.Clamp((int) System.Math.Floor((double) transformed.Left), 0, size.Width);
      int right = MathUtil.Clamp((int) System.Math.Floor((double) transformed.Right), 0, size.Width);
      int top = MathUtil.Clamp((int) System.Math.Floor((double) transformed.Top), 0, size.Height);
      int bottom = MathUtil.Clamp((int) System.Math.Floor((double) transformed.Bottom), 0, size.Height);
      Rectangle rectangle = Rectangle.FromLTRB(left, top, right, bottom);
      return rectangle.Width <= 0 || rectangle.Height <= 0 ? Rectangle.Empty : rectangle;
    }
}
