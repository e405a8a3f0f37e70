/*
 * Serializable linear gradient brush, built from a rectangle with colors, a rectangle with an
 * angle, or two end points with colors. Each constructor fills only its own fields. Points stay
 * Empty for rectangle brushes, and the rectangle stays Empty for point brushes. The color setters
 * reject null, and point coordinates are snapped to zero before they are stored.
 */
using System.Drawing;
using Math = System.Math;

[Configuration(FormatKind.Serializable)]
internal sealed class LinearGradientBrush2 : GradientBrush2
{
	[Serialized]
	private double angle;

	[Serialized]
	private ArgbColor endColor;

	[Serialized]
	private bool angleScalable;

	[Serialized]
	private ArgbColor startColor;

	[Serialized]
	private RectangleF rectangle = RectangleF.Empty;

	[Serialized]
	private PointF startPoint = System.Drawing.PointF.Empty;

	[Serialized]
	private PointF endPoint = System.Drawing.PointF.Empty;

	[DefaultConstructor]
	private LinearGradientBrush2()
		: base(global::Aspose.Drawing.DrBrushType.LinearGradient)
	{
	}

	public LinearGradientBrush2(RectangleF rectangle, ArgbColor startColor, ArgbColor endColor)
		: base(global::Aspose.Drawing.DrBrushType.LinearGradient)
	{
		SetRectangle(rectangle);
		SetStartColor(startColor);
		SetEndColor(endColor);
	}

	/// <summary>
	/// Both colors start as Color00000000 through the chained constructor; the angle and flag are
	/// stored as given.
	/// </summary>
	public LinearGradientBrush2(RectangleF rectangle, double angle, bool angleScalable)
		: this(rectangle, ArgbColor.Color00000000, ArgbColor.Color00000000)
	{
		this.angle = angle;
		this.angleScalable = angleScalable;
	}

	public LinearGradientBrush2(PointF startPoint, PointF endPoint, ArgbColor startColor, ArgbColor endColor)
		: base(global::Aspose.Drawing.DrBrushType.LinearGradient)
	{
		SetStartColor(startColor);
		SetEndColor(endColor);
		this.startPoint = SnapToZero(startPoint);
		this.endPoint = SnapToZero(endPoint);
	}

	public RectangleF GetRectangle()
	{
		return rectangle;
	}

	public void SetRectangle(RectangleF value)
	{
		rectangle = value;
	}

	public ArgbColor GetStartColor()
	{
		return startColor;
	}

	/// <summary>
	/// Null is rejected before storing, so startColor is never null after a color-taking
	/// constructor has run.
	/// </summary>
	public void SetStartColor(ArgbColor value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1523015656));
		}
		startColor = value;
	}

	public ArgbColor GetEndColor()
	{
		return endColor;
	}

	public void SetEndColor(ArgbColor value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1523015645));
		}
		endColor = value;
	}

	public bool IsAngleScalable()
	{
		return angleScalable;
	}

	public void SetAngleScalable(bool value)
	{
		angleScalable = value;
	}

	public double GetAngle()
	{
		return angle;
	}

	public void SetAngle(double value)
	{
		angle = value;
	}

	public PointF GetStartPoint()
	{
		return startPoint;
	}

	public PointF GetEndPoint()
	{
		return endPoint;
	}

	/// <summary>
	/// Coordinates with a magnitude under 1E-10 become exactly 0, so (3E-12, 5) gives (0, 5);
	/// larger values pass through unchanged.
	/// </summary>
	private static PointF SnapToZero(PointF point)
	{
		float x = ((Math.Abs(point.X) < 1E-10) ? 0f : point.X);
		float y = ((Math.Abs(point.Y) < 1E-10) ? 0f : point.Y);
		return new PointF(x, y);
	}
}
