/*
 * Creates a new IFC4 structural surface action entity each time GetEntity runs.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class StructuralSurfaceActionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcStructuralSurfaceAction4();
}
