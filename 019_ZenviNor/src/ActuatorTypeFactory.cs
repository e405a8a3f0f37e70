/*
 * Creates a new IFC4X3 actuator type entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ActuatorTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcActuatorType4X3();
    }
}
