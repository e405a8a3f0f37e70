/// <summary>
/// Returns a fresh IFC 4 presentation layer-with-style entity on every GetEntity call, keeping no
/// state.
/// </summary>
internal sealed class PresentationLayerStyleFactory : IEntityProvider2
{
    // Creating a new ifc 4 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPresentationLayerWithStyle4();
    }
}
