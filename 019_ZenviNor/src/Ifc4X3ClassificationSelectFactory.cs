using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates IfcClassificationSelect types in schema IFC4X3.
/// </summary>
internal sealed class Ifc4X3ClassificationSelectFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        // Each call creates a separate IFC4X3 type instance.
        return new IfcClassificationSelect4X3();
    }
}
