/*
 * Creates a new, empty IfcSlab2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.Types.Primitive;

internal sealed class SlabFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSlab2X3();
    }
}
