/*
 * Creates a new IFC2X3 profile-properties association relationship entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class RelAssociatesProfilePropertiesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelAssociatesProfileProperties2X3();
    }
}
