/*
 * Supplies a new IFC4X3 space type entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SpaceTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        IIfcEntity entity = new IfcSpaceType4X3();
        return entity;
    }
}
