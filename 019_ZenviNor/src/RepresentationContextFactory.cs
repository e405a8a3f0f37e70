/// <summary>
/// Gives the IFC 2x3 representation context entity.
/// </summary>
internal sealed class RepresentationContextFactory : IEntityProvider2
{
    // Creating a new ifc 2x3 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRepresentationContext2X3();
    }
}
