/*
 * Returns a fresh IfcTrimmedCurve4X3 entity from every GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class TrimmedCurveFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTrimmedCurve4X3();
    }
}
