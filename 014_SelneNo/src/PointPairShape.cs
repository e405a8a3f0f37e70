/*
 * Holds two points in addition to the position inherited from BrushOperationBase. ApplyRecord and
 * Clone must each handle all three points together.
 */
using SelneNo.FileFormats.Cdr.Types;

internal sealed class PointPairShape : BrushOperationBase
{
    private PointD firstPoint;
    private PointD secondPoint;

    public PointD GetFirstPoint()
    {
        return this.firstPoint;
    }

    public void SetFirstPoint(PointD value)
    {
        this.firstPoint = value;
    }

    public PointD GetSecondPoint()
    {
        return this.secondPoint;
    }

    public void SetSecondPoint(PointD value)
    {
        this.secondPoint = value;
    }

    public override void ApplyRecord(TransformMatrix value)
    {
        // The same matrix goes to the position and to both points, so the pair keeps its place
        // relative to the position.
        this.position.cthf(value);
        this.firstPoint.cthf(value);
        this.secondPoint.cthf(value);
    }

    public override BrushOperationBase Clone()
    {
        // Any field added to this class must also be copied here, or clones lose it.
        var result = new PointPairShape();
        result.SetPosition(this.GetPosition());
        result.SetFirstPoint(this.GetFirstPoint());
        result.SetSecondPoint(this.GetSecondPoint());
        return result;
    }
}
