/// <summary>
/// A SizedFilter holding a CompositeOperator target and an x/y offset pair through plain accessors.
/// Nothing is validated, and the fields start as null and zero.
/// </summary>
internal sealed class PositionedElement2 : SizedFilter
{
    private CompositeOperator target;
    private float offsetX;
    private float offsetY;
    public PositionedElement2()
    {
    }
    public CompositeOperator GetTarget() =>
                    this.target;
    public void SetTarget(CompositeOperator value)
    {
        this.target = value;
    }
    public float GetOffsetX3() =>
                    this.offsetX;
    public void SetOffsetX2(float value)
    {
        this.offsetX = value;
    }
    public float GetOffsetY3() =>
                    this.offsetY;
    public void SetOffsetY2(float value)
    {
        this.offsetY = value;
    }
}
