/*
 * Supplies a new IFC4 covering type entity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class CoveringTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCoveringType4();
    }
}
