/// <summary>
/// Gives the IFC 2x3 type product entity.
/// </summary>
internal sealed class TypeProductFactory2 : IEntityProvider2
{
    // Creating a new ifc 2x3 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTypeProduct2X3();
    }
}
