/*
 * Supplies IEntityProvider2 callers with a fresh IfcIndexedColourMap4X3 instance on every
 * GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IndexedColourMapEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcIndexedColourMap4X3();
    }
}
