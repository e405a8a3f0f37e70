/*
 * Produces a new IFC4 railing type entity on each GetEntity call.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RailingTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcRailingType4();
}
