/// <summary>
/// Creates presentation layer assignment entities.
/// </summary>
internal sealed class PresentationLayerAssignmentFactory2 : IEntityProvider2
{
    /// <summary>
    /// Factory method for the presentation layer assignment entity.
    /// </summary>
    /// <returns>A fresh <c>IfcPresentationLayerAssignment4X3</c>.</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Each call returns a new entity instance.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPresentationLayerAssignment4X3();
    }
}
