/// <summary>
/// Creates a new IFC4X3 organization relationship entity on each GetEntity call.
/// </summary>
internal sealed class OrganizationRelationshipFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcOrganizationRelationship4X3();
    }
}
