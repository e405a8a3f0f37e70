/*
 * Supplies a new IFC4 IfcAxis2Placement3D4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcAxis2Placement3DFactory4 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAxis2Placement3D4();
    }
}
