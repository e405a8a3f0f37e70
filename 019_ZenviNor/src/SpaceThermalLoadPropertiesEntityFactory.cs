/*
 * Provider that returns a new IFC2X3 IfcSpaceThermalLoadProperties entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class SpaceThermalLoadPropertiesEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSpaceThermalLoadProperties2X3();
    }
}
