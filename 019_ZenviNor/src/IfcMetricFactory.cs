/// <summary>
/// Creates IfcMetric entities.
/// </summary>
internal sealed class IfcMetricFactory : IEntityProvider2
{
    /// <summary>
    /// Creates the entity.
    /// </summary>
    /// <returns>The <see cref="ZenviNor.FileFormats.Ifc.IIfcEntity"/>.</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMetric4X3();
}
