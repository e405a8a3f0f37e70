/*
 * Creates a new IFC4 organization relationship entity on each call.
 */
#pragma warning disable

internal sealed class IfcOrganizationRelationship : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcOrganizationRelationship4(); }
}
