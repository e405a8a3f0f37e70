/*
 * Supplies a new IFC4 door lining properties entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DoorLiningPropertiesFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDoorLiningProperties4();
    }
}
