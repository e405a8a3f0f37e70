/*
 * Creates a new, empty IfcRightCircularCylinder2X3 entity each time GetEntity is called on it.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.Types.Primitive;

internal sealed class RightCircularCylinderFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRightCircularCylinder2X3();
    }
}
