/*
 * Creates a new IFC2X3 extended material properties entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class ExtendedMaterialPropertiesFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcExtendedMaterialProperties2X3();
    }
}
