/*
 * Creates a new IFC4X3 material classification relationship entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3MaterialClassificationRelationshipFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMaterialClassificationRelationship4X3();
    }
}
