/*
 * Builds a square box glyph: the square is inset by 1.1 on each side and outlined with a 0.7 pen,
 * and when crossed, two 0.5 diagonals join opposite corners.
 */
using System.Drawing;

internal static class GlyphBuilder {
   internal static ShapeGroup BuildGlyph(float size, PointF origin, bool crossed, ColorValue2 color) {
      ShapeGroup group = new ShapeGroup((ColorValue2)null);
      // A size of 10 at (0, 0) gives a 7.8 square from (1.1, 1.1) to (8.9, 8.9).
      RectangleF bounds = RectangleF.Inflate(new RectangleF(origin.X, origin.Y, size, size), -1.1F, -1.1F);
      NodeWriter2 borderPen = new NodeWriter2(color, 0.7F);
      DrawingShape border = DrawingShape.dbyc(bounds, borderPen);
      group.ahsr(border);
      if(crossed) {
         DrawCross(bounds, color, group);
      }

      return group;
   }

   private static void DrawCross(RectangleF bounds, ColorValue2 color, ShapeGroup group) {
      NodeWriter2 pen = new NodeWriter2(color, 0.5F);
      DrawLine(group, pen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
      DrawLine(group, pen, bounds.Right, bounds.Top, bounds.Left, bounds.Bottom);
   }

   private static void DrawLine(ShapeGroup group, NodeWriter2 pen, float x1, float y1, float x2, float y2) {
      DrawingShape line = DrawingShape.dbyc(new PointF(x1, y1), new PointF(x2, y2));
      line.dbyc(pen);
      group.ahsr(line);
   }
}
