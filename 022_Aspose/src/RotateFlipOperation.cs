/*
 * Works on an image context, setting a zero origin point at construction. It also defines two
 * private state holders: each records the owning operation and a RotateFlipType, and one also
 * holds a Point.
 */
using Aspose.PSD;

internal sealed class RotateFlipOperation : ImageOperation
{

	private readonly PointSpan origin;

	public RotateFlipOperation(ImageContext2 context)
		: base(context)
	{
		origin = new PointSpan(0f, 0f);
	}

	#region Nested Types

	private sealed class RotateFlipState
	{
		public RotateFlipOperation Owner;
		public RotateFlipType FlipType;
	};

	private sealed class PointRotateState
	{
		public RotateFlipOperation Owner;
		public Point Point;
		public RotateFlipType FlipType;
	};

	#endregion
}
