/// <summary>
/// Holds a type tool DescriptorStructure plus horizontal and vertical offsets, none of them set by
/// the constructor.
/// </summary>
internal sealed class TypeToolTransform
{
    Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.DescriptorStructure descriptor;
    double horizontalOffset;
    double verticalOffset;
    public TypeToolTransform()
    {
    }
}
