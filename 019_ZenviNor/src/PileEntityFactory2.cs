/*
 * Supplies a new IFC2X3 pile entity each time this provider is asked.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class PileEntityFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPile2X3();
    }
}
