/*
 * Supplies a new IfcWindowStyle4 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class WindowStyle4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcWindowStyle4();
    }
}
