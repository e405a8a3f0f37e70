/*
 * Supplies a new IfcOffsetCurve3D4X3 on each GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

internal sealed class OffsetCurve3DFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcOffsetCurve3D4X3();
    }
}
