/*
 * Constructs a new IfcPresentationLayerAssignment2X3 entity every time GetEntity runs, so callers
 * get it through IEntityProvider2 without knowing the concrete type.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IfcPresentationLayerAssignment2X3 entities.
/// </summary>
internal sealed class IfcPresentationLayerAssignment2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPresentationLayerAssignment2X3();
    }
}
