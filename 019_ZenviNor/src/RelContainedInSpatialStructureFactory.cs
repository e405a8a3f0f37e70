/*
 * Creates a new IfcRelContainedInSpatialStructure2X3 entity each time the entity provider is asked
 * for one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#nullable enable

internal sealed class RelContainedInSpatialStructureFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcRelContainedInSpatialStructure2X3();
}
