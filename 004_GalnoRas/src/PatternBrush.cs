/*
 * Describes a path-gradient brush: a path, a center point, a center color and surrounding colors,
 * with clamped tiling set when it is created. Clone gives the copy its own clone of the path.
 * Accept runs a color transform over every color the brush holds and then passes the transform on
 * to the base class. HasValidBounds treats an empty or missing path as valid and rejects one whose
 * bounds have zero width or height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PatternBrush : SampledNodeBase
{
	private PointF centerPoint;
	private PathBuilder path;
	private ArgbColor3[] surroundColors;
	private ArgbColor3 centerColor;
	public PatternBrush(PathBuilder path, PointF centerPoint)
		: base(BrushKind.PathGradient)
	{
		this.path = path;
		this.centerPoint = centerPoint;
		SetTilingMode(WrapMode.Clamp);
	}
	public PathBuilder GetPath()
	{
		PathBuilder result = path;
		return result;
	}

	public void SetPath(PathBuilder value)
	{
		path = value;
	}
	public PointF GetCenterPoint()
	{
		PointF result = centerPoint;
		return result;
	}

	public void SetCenterPoint(PointF value)
	{
		centerPoint = value;
	}
	public ArgbColor3[] GetSurroundColors()
	{
		ArgbColor3[] result = surroundColors;
		return result;
	}

	public void SetSurroundColors(ArgbColor3[] value)
	{
		surroundColors = value;
	}
	public ArgbColor3 GetCenterColor()
	{
		ArgbColor3 result = centerColor;
		return result;
	}

	public void SetCenterColor(ArgbColor3 value)
	{
		centerColor = value;
	}
	public override Brush2 Clone()
	{
		PatternBrush result = (PatternBrush)base.Clone();
		PatternBrush obj = result;
		
		// The path is cloned so that editing the copy's path does not change the original's path
		// object.
		obj.path = (path.Clone());
		return result;
	}
	public override void Accept(IBinaryTransform transform)
	{
		// Surround colors must be set before Accept is called, because their Length is read
		// without a null check.
		for (int i = 0; i < surroundColors.Length; i++)
		{
			surroundColors[i] = transform.Transform(surroundColors[i]);
		}
		centerColor = transform.Transform(centerColor);
		base.Accept(transform);
	}
	public bool HasValidBounds()
	{
		// A missing path, or one with no segments, counts as valid. Only a real path whose bounds
		// are flat in either direction fails.
		if (GetPath() == null || GetPath().SegmentCount() == 0)
		{
			return true;
		}
		RectangleF bounds = BoundsCalculator.GetBounds(GetPath());
		if (FloatComparer.IsZero((bounds).Width) || FloatComparer.IsZero((bounds).Height))
		{
			return false;
		}
		return true;
	}
}
