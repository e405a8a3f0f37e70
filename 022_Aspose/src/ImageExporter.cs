/// <summary>
/// Concrete FilterBase2 that adds only a public parameterless constructor.
/// </summary>
internal sealed class ImageExporter : FilterBase2
{
    public ImageExporter()
    {
    }
}
