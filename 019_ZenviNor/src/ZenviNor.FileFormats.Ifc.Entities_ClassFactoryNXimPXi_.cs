/*
 * Entity provider that returns a new IfcSensor4 entity from the IFC4 set on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SensorEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSensor4();
    }
}
