/*
 * Supplies a new IFC4X3 block entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class BlockFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBlock4X3();
    }
}
