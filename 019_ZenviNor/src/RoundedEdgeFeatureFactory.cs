/// <summary>
/// Gives the IFC 2x3 rounded edge feature entity.
/// </summary>
internal sealed class RoundedEdgeFeatureFactory : IEntityProvider2
{
    // Creating a new ifc 2x3 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRoundedEdgeFeature2X3();
    }
}
