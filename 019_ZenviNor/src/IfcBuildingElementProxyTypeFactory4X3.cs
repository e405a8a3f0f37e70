/*
 * Returns a fresh IfcBuildingElementProxyType4X3 entity from each GetEntity call, never a cached
 * one.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcBuildingElementProxyTypeFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBuildingElementProxyType4X3();
    }
}
