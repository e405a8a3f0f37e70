/*
 * Supplies a new IfcHumidifier4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class HumidifierFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcHumidifier4();
    }
}
