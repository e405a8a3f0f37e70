/*
 * Supplies a new IFC4 virtual element entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class VirtualElementFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcVirtualElement4();
    }
}
