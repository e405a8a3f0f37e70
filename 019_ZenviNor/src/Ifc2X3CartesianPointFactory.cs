/*
 * Supplies a new IFC2X3 cartesian point entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class Ifc2X3CartesianPointFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCartesianPoint2X3();
    }
}
