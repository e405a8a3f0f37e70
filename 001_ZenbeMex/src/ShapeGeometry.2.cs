/*
 * Arc geometry that LoadState fills from eprf(): both anchor and origin come from bzvl(), and the
 * bounds come from bzvp(). GetFlags builds the path from these bounds and points using
 * ArcDirection 2. IsSet reports whether the bounds are empty.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class ShapeGeometry : ResolvableBase
{
	public ShapeGeometry()
	{
	}

	public RectangleF GetBounds()
	{
		return this.bounds;
	}

	private void SetBounds(RectangleF value)
	{
		this.bounds = value;
	}

	public PointF GetOrigin()
	{
		return this.origin;
	}

	private void SetOrigin(PointF value)
	{
		this.origin = value;
	}

	public PointF GetAnchor()
	{
		return this.anchor;
	}

	private void SetAnchor(PointF value)
	{
		this.anchor = value;
	}

	protected override void LoadState()
	{
		this.SetAnchor(this.eprf().bzvl());
		this.SetOrigin(this.eprf().bzvl());
		this.SetBounds(this.eprf().bzvp());
	}

	public override PathData GetFlags()
	{
		return GeometryFactory.FromArcSegment(this.GetBounds(), this.GetAnchor(), this.GetOrigin(), (ArcDirection)2);
	}

	[SpecialName]
	public override bool IsSet()
	{
		return this.GetBounds().IsEmpty;
	}

	[SpecialName]
	public override bool IsDirty()
	{
		return false;
	}

	private RectangleF bounds;

	private PointF origin;

	private PointF anchor;
}
