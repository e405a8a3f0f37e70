/*
 * Supplies a new IfcPointOnCurve4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PointOnCurveFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPointOnCurve4();
    }
}
