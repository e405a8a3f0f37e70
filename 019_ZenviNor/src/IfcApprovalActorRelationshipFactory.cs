/// <summary>
/// Creates IfcApprovalActorRelationship entities.
/// </summary>
internal sealed class IfcApprovalActorRelationshipFactory : IEntityProvider2
{
    /// <summary>
    /// Creates the entity.
    /// </summary>
    /// <returns>The <see cref="ZenviNor.FileFormats.Ifc.IIfcEntity"/>.</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcApprovalActorRelationship2X3();
}
