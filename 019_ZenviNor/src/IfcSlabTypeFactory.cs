/*
 * Supplies a new IfcSlabType4 entity on every call, so callers never share an instance.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#region IfcSlabTypeFactory

internal sealed class IfcSlabTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSlabType4();
    }
}
#endregion
