/*
 * Builds a styled layer for a point set and, when there are at least three points, adds one path
 * over the points in a reordered sequence.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.Render.Drawing;
internal sealed class DwfWhipPointSetBuilder : WhipPathBuilderBase {
   public override NodeBase5 VisitDrawable(DwfWhipDrawable drawable, DwfPageRenderer renderer) {
      DwfWhipLogicalPoint[] points = ((DwfWhipPointSet)drawable).Points;
      ShapeGroup group = CreateStyledLayer(drawable, renderer, true);
      // With fewer than three points the layer is returned with no path.
      if (points.Length < 3) {
         return group;
      }

      // Even indices come first, then odd ones in descending order: five points give 0,2,4,3,1 and
      // six give 0,2,4,5,3,1.
      DwfWhipLogicalPoint[] ordered = new DwfWhipLogicalPoint[points.Length];
      int index = 0;
      for (int even = 0; even < points.Length; even += 2) {
         ordered[index++] = points[even];
      }

      for (int odd = points.Length % 2 == 0 ? points.Length - 1 : points.Length - 2; odd >= 1; odd -= 2) {
         ordered[index++] = points[odd];
      }

      group.AddChild(CreatePath(ordered, 0, ordered.Length, true, null));
      return group;
   }
}
