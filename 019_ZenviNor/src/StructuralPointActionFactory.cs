/*
 * Creates a new IfcStructuralPointAction4X3 entity each time the entity provider is asked for one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable enable

internal sealed class StructuralPointActionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcStructuralPointAction4X3();
}
