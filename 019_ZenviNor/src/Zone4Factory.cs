/*
 * Provides a new IfcZone4 entity object on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Zone4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcZone4();
    }
}
