/*
 * Gives back a new IFC2X3 thermal material properties entity whenever GetEntity is called, keeping
 * nothing between calls.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcThermalMaterialProperties2X3" /> factory.
/// </summary>
internal sealed class ThermalMaterialPropertiesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcThermalMaterialProperties2X3();
    }
}
