/// <summary>
/// Provides methods to add various Resource blocks to files
/// </summary>
[LabelAttribute3("This class not in use. Remove this attribute when this class in use.")]
internal abstract class ResourceBlockBase2
{
    /// <summary>
    /// Subclasses supply one resource block each through CreateBlock.
    /// </summary>
    protected ResourceBlockBase2()
    {
    }

    /// <summary>
    /// to return ResourceBlock resources
    /// </summary>
    public abstract Aspose.PSD.FileFormats.Psd.ResourceBlock CreateBlock();
}
