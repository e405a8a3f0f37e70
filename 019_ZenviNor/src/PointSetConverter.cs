/*
 * Turns a DWF Whip point set into a styled layer with one path through all its points, open or
 * closed as chosen at construction.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

internal sealed class PointSetConverter : WhipPathBuilderBase
{
	private readonly bool closed;

	public PointSetConverter(bool closed)
	{
		this.closed = closed;
	}

	public override NodeBase5 VisitDrawable(DwfWhipDrawable drawable, DwfPageRenderer renderer)
	{
		// The cast throws if the drawable is not a point set.
		DwfWhipLogicalPoint[] points = ((DwfWhipPointSet)drawable).Points;
		ShapeGroup obj = CreateStyledLayer(drawable, renderer, closed);
		obj.AddChild(CreatePath(points, 0, points.Length, closed, renderer.PathContext));
		return obj;
	}
}
