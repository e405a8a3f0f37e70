/*
 * Splits one shape into pieces appended to the list, using one splitter for non-zero dash styles
 * and another for style 0. When outlining is on, only the new pieces are outlined.
 */
using System.Collections.Generic;

internal sealed class ListAppendStep : ShapeSplitterBase {
 protected override void CollectSplits(List<AnnotationShape> shapes, AnnotationShape shape) {
  int start = shapes.Count;
  ((int)shape.GetStyle().GetDashStyle() != 0 ? new DashPathRenderer() : new DashedPathBuilder2()).Split(shapes, shape);
  if (this.OutlineEnabled) {
   for (int index = start; index < shapes.Count; index++) {
    shapes[index] = StrokeOutlineBuilder.ApplyOutline(shapes[index]);
   }
  }
 }
}
