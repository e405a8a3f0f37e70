/*
 * Each GetEntity call returns a new IFC2X3 IfcAxis2Placement3D2X3 entity instance.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcAxis2Placement3DFactory2X3 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcAxis2Placement3D2X3();
    }
}
