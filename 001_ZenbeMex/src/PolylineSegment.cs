/*
 * Handles a MoveTo layout with two float values: it ensures the context holds an xie, maps the
 * point through cdov and sets it with ezkr. A new PathFigure is added only when the list is empty
 * or the last figure's eqju() is above zero, so repeated moves reuse one figure.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PolylineSegment : ValueBasedLayout
{
	public PolylineSegment(OperationContext context) : base(LayoutType.MoveTo, context, 2) {}
	
	protected override void ApplyFloatValues(ReadOnlyBuffer<float> values)
	{
		OperationContext context = evpu();
		if (context.cfgi() == null)
		{
			context.cfgf(new xie());
		}
		PointF point = new PointF(values[0], values[1]);
		point = evpu().cfgh().dptz().cdov(point);
		evpu().cfgi().ezkr(point);
		List<PathFigure> figures = evpu().cfgi().ezkr().GetPath().cmct();
		if (figures.Count == 0 || figures[figures.Count - 1].eqju() > 0)
		{
			evpu().cfgi().ezkr().GetPath().cmct().Add(new PathFigure());
		}
	}
}
