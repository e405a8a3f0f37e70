/*
 * Wraps a shape in a geometry source once, at construction, and passes each CollectDrawings call,
 * with its group and depth flag, to the collector built on that source.
 */
using System.Collections.Generic;
using ZenbeMex.Drawing;

internal sealed class ShapeDrawingAdapter
{
	internal ShapeDrawingAdapter(Shape shape)
	{
		ShapeGeometrySource source = new ShapeGeometrySource(shape);
		this.collector = new DrawingCollector(source);
	}
	internal ICollection<DrawingShape> CollectDrawings(GroupShape4 group, bool deep)
	{
		return this.collector.Collect(group, deep);
	}
	private readonly DrawingCollector collector;
}
