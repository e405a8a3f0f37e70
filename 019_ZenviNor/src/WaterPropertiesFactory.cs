/*
 * Creates a fresh IfcWaterProperties2X3 entity each time one is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#nullable disable
internal sealed class WaterPropertiesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcWaterProperties2X3();
}
