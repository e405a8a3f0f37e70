/*
 * Factory that returns a new IFC4x3 right circular cylinder entity on every call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3RightCircularCylinderFactory : IEntityProvider2
{
    /// <summary>
    /// Object factory for IfcRightCircularCylinder
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcRightCircularCylinder4X3();
    }
}
