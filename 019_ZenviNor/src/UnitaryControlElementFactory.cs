/// <summary>
/// Creates unitary control element entities.
/// </summary>
internal sealed class UnitaryControlElementFactory : IEntityProvider2
{
    /// <summary>
    /// Factory method for the unitary control element entity.
    /// </summary>
    /// <returns>A fresh <c>IfcUnitaryControlElement4X3</c>.</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Each call returns a new entity instance.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcUnitaryControlElement4X3();
    }
}
