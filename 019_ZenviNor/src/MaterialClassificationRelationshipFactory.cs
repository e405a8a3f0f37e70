/*
 * Creates a new IfcMaterialClassificationRelationship4 entity each time the entity provider is
 * asked for one.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable enable

internal sealed class MaterialClassificationRelationshipFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcMaterialClassificationRelationship4();
}
