/*
 * Base for point paths that builds its PathFigure once, on the first call to GetPath.
 */
using System.Drawing;

internal abstract class PointPathBase : AbstractBase
{
	private PathFigure cachedPath;

	public PathFigure GetPath(PointF origin)
	{
		// Later calls return the cached figure and ignore origin.
		return cachedPath ?? (cachedPath = BuildPath(origin));
	}

	protected abstract PathFigure BuildPath(PointF origin);

	public abstract bool IsClosed();

	public abstract bool HasArea();

	protected static PointF[] Prepend(PointF[] points, PointF first)
	{
		PointF[] array = new PointF[points.Length + 1];
		array[0] = first;
		points.CopyTo(array, 1);
		return array;
	}
}
