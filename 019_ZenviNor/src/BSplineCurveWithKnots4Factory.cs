/*
 * Returns a new IfcBSplineCurveWithKnots4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class BSplineCurveWithKnots4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBSplineCurveWithKnots4();
    }
}
