/*
 * Handles an add-point attribute change that takes two floats: the point is mapped back through
 * the inverse of the source transform. It is then appended to the last figure of the custom
 * geometry path, or starts a new one, and becomes the current point.
 */
using System.Drawing;
using System.Linq;

internal sealed class ApplyCustomGeometryVertex : CustomGeometryChangeBase
{
	public ApplyCustomGeometryVertex(AttributeSource2 document)
		: base(AttributeKind.AddPoint, document, 2)
	{
	}
	protected override void AddPoint(ByteSpan<float> param)
	{
		PointF location = new PointF(param[0], param[1]);
		location = GetSource().GetMetrics().GetTransform().InvTransform(location);
		CustomGeometryState shapeList = GetSource().GetCustomGeometry();
		PathFigure currentList = Enumerable.LastOrDefault(shapeList.GetPath().GetContent().GetFigures());
		// With no figure yet, this is the first point, so a new figure opens with the geometry's
		// current mode.
		if (currentList == null) 
		{
			PathFigure newList = PathFigure.Create(shapeList.GetMode(), location);
			shapeList.GetPath().GetContent().GetFigures().Add(newList);
		}
		else
		{
			currentList.Extend(shapeList.GetMode(), location);
		}
		shapeList.SetCurrentPoint(location);
	}
}
