using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// A shape represents a polygon shape.
/// </summary>
internal sealed class PolygonShape3 : PenRenderer, IGraphicsPainter
{
	/// <summary>
	/// Polygon points.
	/// </summary>
	private PointF[] points;

	/// <summary>
	/// Gets a polygon's points.
	/// </summary>
	/// <value>The point array.</value>
	public PointF[] GetPoints()
	{
		// Returns the stored array itself, so changes to its elements change the shape.
		return points;
	}

	/// <summary>
	/// Sets a polygon's points.
	/// </summary>
	/// <value>The point array.</value>
	public void SetPoints(PointF[] value)
	{
		// Stores the reference without copying or a null check. Draw and the bounds measurement
		// use it as given.
		points = value;
	}

	/// <summary>
	/// Determines whether the specified <see cref="T:System.Object">Object</see> is equal to the
	/// current object.
	/// </summary>
	/// <param name="obj">The object to compare with the current object.</param>
	/// <returns>
	///   <c>true</c> if the specified <see cref="T:System.Object">Object</see> is equal to the current
	/// object; otherwise, <c>false</c>.
	/// </returns>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		// Equal only when the base state and every point match element by element.
		return PointsEqual((PolygonShape3)obj);
	}

	/// <summary>
	/// Serves as a hash function for a particular type.
	/// </summary>
	/// <returns>
	/// A hash code for the current <see cref="T:System.Object">Object</see>.
	/// </returns>
	public override int GetHashCode()
	{
		int num = base.GetHashCode() * 397;
		int pointsHash = ArrayHelper.GetArrayHashCode(points);
		return num ^ pointsHash;
	}

	/// <summary>
	/// Draws the boundary lines of the object using the inner characteristics of the object.
	/// </summary>
	public void Draw(SelneNo.Graphics graphics)
	{
		PathRenderer.DrawPath(ClosedShape.FromPoints(GeometryConverter2.ToDrawing(points), true), GetPen(), graphics.GetRenderer());
	}

	/// <summary>
	/// Gets the bounds of the object.
	/// </summary>
	public override Rectangle MeasureBounds(System.Drawing.Graphics g)
	{
		// Bounds are in device units, converted through PageUnit.
		return RenderSurfaceBase.ToDevicePointsBounds(g, PageUnit, points);
	}

	/// <summary>
	/// Draws polygon.
	/// </summary>
	/// <param name="image">The image.</param>
	/// <param name="bitmap">The bitmap.</param>
	/// <param name="graphics">The graphics.</param>
	/// <param name="pen">The pen.</param>
	protected override void DrawShape(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
	{
		// GDI DrawPolygon joins the last point back to the first, so the outline is always closed.
		graphics.DrawPolygon(pen, SelneNo.Extensions.PointExtensions.ToGdiPoints(points));
	}

	/// <summary>
	/// Determines whether the specified shape is equal to the current shape.
	/// </summary>
	/// <param name="other">The other.</param>
	/// <returns>
	/// 	<c>true</c> if the specified shape is equal to the current shape; otherwise, <c>false</c>.
	/// </returns>
	protected bool PointsEqual(PolygonShape3 other)
	{
		// Base state must match before the points are compared.
		if (!base.Equals(other))
		{
			return false;
		}
		return ArrayUtils2.ArrayEquals<PointF>(points, other.points);
	}
}
