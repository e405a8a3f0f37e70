/*
 * Builds a region from the record's shape and transforms it by one state matrix multiplied by
 * another. It stores the untransformed shape in the state, then intersects the state's clip with
 * the transformed region.
 */
using Aspose.Drawing;

internal sealed class ClipOperation : ClipBase
{
	public ClipOperation()
	{
	}

	protected override void ApplyClip(FileHeader3 record, DrawingState state)
	{
		var r = ((GraphicsWrapper) record).d().kpm();
		var region = new Region(r);
		var matrix = state.QU4iFd();
		matrix.Multiply(state.jti());
		region.Transform(matrix);
		state.c(r);
		state.jtc().Intersect(region);
	}
}
