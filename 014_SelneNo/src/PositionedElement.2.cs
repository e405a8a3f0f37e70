/*
 * CDR point node that also carries a second position; the transform reaches both points, and Clone
 * copies both into a new instance.
 */
using global::SelneNo.FileFormats.Cdr.Types;

internal sealed class PositionedElement : CdrPointNode
{
    private PointD _powerClipBoundingBoxPosition;

    public PointD GetPosition()
    {
        return this._powerClipBoundingBoxPosition;
    }

    public void SetPosition(PointD value)
    {
        _powerClipBoundingBoxPosition = value;
    }

    public override void ApplyTo(Transform2D transform)
    {
        // The same transform is passed to dkoo on the base point and on the stored position.
        point.dkoo(transform);
        this._powerClipBoundingBoxPosition.dkoo(transform);
    }

    public override CdrPointNode Clone()
    {
        var result = new PositionedElement();

        result.SetPoint(GetPoint());
        result.SetPosition(GetPosition());

        return result;
    }
}
