/*
 * Gives a new IFC4X3 door lining properties entity on every GetEntity call, through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class DoorLiningPropertiesFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDoorLiningProperties4X3();
}
