/*
 * Creates a new IFC4 IfcWall4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcWallFactory4 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcWall4();
    }
}
