using SelneNo.Shapes;


namespace SelneNo.ImageOptions;

/// <summary>
/// Base class for all options including metafile rasterization such as wmf and emf images.
/// </summary>
public abstract class MetafileRasterizationOptions : VectorRasterizationOptions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MetafileRasterizationOptions"/> class.
    /// </summary>
    public MetafileRasterizationOptions() => this.BackgroundColor = Color.White;
}
