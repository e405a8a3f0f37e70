/*
 * Supplies a new IfcSystemFurnitureElementType2X3 instance on each entity request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class SystemFurnitureElementTypeFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSystemFurnitureElementType2X3();
    }
}
