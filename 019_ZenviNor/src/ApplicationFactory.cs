/// <summary>
/// Gives the IFC 2x3 application entity.
/// </summary>
internal sealed class ApplicationFactory : IEntityProvider2
{
    // Creating a new ifc 2x3 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcApplication2X3();
    }
}
