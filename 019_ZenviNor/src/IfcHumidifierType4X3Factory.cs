/*
 * Returns a new IfcHumidifierType4X3 entity on every GetEntity call and keeps no state.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcHumidifierType4X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcHumidifierType4X3();
    }
}
