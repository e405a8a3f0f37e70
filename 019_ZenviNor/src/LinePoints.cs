/*
 * Base for a line that gives its start and end points as PointF values.
 */
using ZenviNor;

internal abstract class LinePoints {

	public abstract PointF StartPoint();

	public abstract PointF EndPoint();
}
