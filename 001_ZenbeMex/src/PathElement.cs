/*
 * Abstract base for path segments: subclasses supply endpoints, transforms, normalization,
 * reversal, connection and intersection tests, and no state is kept here.
 */
using System.Drawing;

internal abstract class PathElement
{
	protected PathElement()
	{
	}

	public abstract bool Intersects(IAccessChecker checker);

	public abstract void ApplyTransform(AffineMatrix matrix);

	public abstract PointF GetStartPoint();

	public abstract PointF GetEndPoint();

	public abstract void Normalize();

	public abstract PathElement CreateReversed();

	public abstract bool ConnectsTo(PathElement other);
}
