/*
 * Describes a point drawable whose two points are built from the first six values of its
 * FloatDataState container, read as two x, y, z triples with a fourth component of 1.
 * CloneDrawable passes the container to a new instance and lets FillClone copy the rest.
 */
using System.Collections.Generic;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;

internal sealed partial class WhipPointDrawable : BoundedDrawable2
{
	protected override DrawableKind GetFlags()
	{
		return DrawableKind.Point;
	}
	public override List<Point3D> GetPoints()
	{
		// The cast throws if the container is not a FloatDataState, and fewer than six values
		// makes the indexing fail.
		FloatDataState state = (FloatDataState)GetContainer();
		return new List<Point3D>
		{
			new Point3D(state.GetValues()[0], state.GetValues()[1], state.GetValues()[2], 1d),
			new Point3D(state.GetValues()[3], state.GetValues()[4], state.GetValues()[5], 1d)
		};
	}
	internal override DwfWhipDrawable CloneDrawable()
	{
		WhipPointDrawable clone = new WhipPointDrawable(GetContainer() as FloatDataState);
		FillClone(clone);
		return clone;
	}
}
