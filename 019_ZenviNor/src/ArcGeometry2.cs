/// <summary>
/// Holds a HatchStyle2 and two Color2 values fixed at construction and exposes them through
/// getters; GetValue returns a new ArcGeometry2 built from the same three field values rather than
/// returning this instance.
/// </summary>
internal sealed class ArcGeometry2 : DisposableResource
{
    private readonly HatchStyle2 centerPoint;
    private readonly Color2 startVector;
    private readonly Color2 endVector;

    public ArcGeometry2(HatchStyle2 centerPoint, Color2 startVector, Color2 endVector)
    {
        this.centerPoint = centerPoint;
        this.startVector = startVector;
        this.endVector = endVector;
    }

    public HatchStyle2 GetCenterPoint()
    {
        return centerPoint;
    }

    public Color2 GetStartVector()
    {
        return startVector;
    }

    public Color2 GetEndVector()
    {
        return endVector;
    }

    public override object GetValue()
    {
        return new ArcGeometry2(GetCenterPoint(), GetStartVector(), GetEndVector());
    }
}
