/*
 * Creates a new IFC2X3 hygroscopic material properties entity on each GetEntity call, typed as
 * IIfcEntity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class HygroscopicMaterialPropertiesEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return (IIfcEntity)new IfcHygroscopicMaterialProperties2X3();
    }
}
