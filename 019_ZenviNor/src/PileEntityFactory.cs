/*
 * Supplies a new IFC4 pile entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PileEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPile4();
    }
}
