/*
 * Returns a fresh IfcMaterialLayer2X3 entity from every GetEntity call through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class MaterialLayerFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialLayer2X3();
    }
}
