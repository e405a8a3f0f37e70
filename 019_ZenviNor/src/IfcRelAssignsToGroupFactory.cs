/// <summary>
/// Creates IfcRelAssignsToGroup entities.
/// </summary>
internal sealed class IfcRelAssignsToGroupFactory : IEntityProvider2
{
    /// <summary>
    /// Creates the entity.
    /// </summary>
    /// <returns>The <see cref="ZenviNor.FileFormats.Ifc.IIfcEntity"/>.</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelAssignsToGroup4();
}
