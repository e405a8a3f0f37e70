/// <summary>
/// Describes a circular arc by its origin, radius, start angle and end angle, and derives its end
/// points from them on every call. Each end point is the origin plus the radius times the cosine
/// and sine of the matching angle. For example, origin (1,2), radius 3 and angle 0 give (4,2). The
/// setters change the fields in place, so later end-point calls reflect the new values. GetValue
/// builds a new arc with the same geometry and carries the payload over, so setter calls on the
/// copy leave this arc unchanged.
/// </summary>
internal sealed class ArcGeometry : WeightedCurve
{
	private float originX;
	private float originY;
	private float radius;
	private float startAngle;
	private float endAngle;

	public ArcGeometry(float x, float y, float r, float startAngle, float endAngle)
	{
		this.originX = x;
		this.originY = y;
		this.radius = r;
		this.startAngle = startAngle;
		this.endAngle = endAngle;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override float[] GetStartPoint()
	{
		float x = (float)(this.originX + this.radius * LayoutMath.CosineDegrees(this.startAngle));
		float y = (float)(this.originY + this.radius * LayoutMath.SineDegrees(this.startAngle));
		return new float[] { x, y };
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override float[] GetEndPoint()
	{
		float x = this.originX + this.radius * (float)LayoutMath.CosineDegrees(this.endAngle);
		float y = this.originY + this.radius * (float)LayoutMath.SineDegrees(this.endAngle);
		return new float[] { x, y };
	}
	public float GetRadius()
	{
        ArcGeometry self = this;
        return self.radius;
	}
	public void SetRadius(float value)
	{
		this.radius = value;
	}
	public float GetStartAngle()
	{
        ArcGeometry self = this;
        return self.startAngle;
	}
	public void SetStartAngle(float value)
	{
		this.startAngle = value;
	}
	public float GetEndAngle()
	{
        ArcGeometry self = this;
        return self.endAngle;
	}
	public void SetEndAngle(float value)
	{
		this.endAngle = value;
	}

	public override object GetValue()
	{
        ArcGeometry self = this;
        float x = self.originX, y = this.originY;
        ArcGeometry copyNode = new ArcGeometry(x, y, this.radius, this.startAngle, this.endAngle);
		copyNode.SetPayload(GetPayload());
        return copyNode;
	}
	public float GetOriginX()
	{
        ArcGeometry self = this;
        return self.originX;
	}
	public void SetOriginX(float value)
	{
		this.originX = value;
	}
	public float GetOriginY()
	{
        ArcGeometry self = this;
        return self.originY;
	}
	public void SetOriginY(float value)
	{
		this.originY = value;
	}
}
