/// <summary>
/// Image element that refers to a tile by its index
/// </summary>
internal sealed class RasterImageCopy : ImageElement
{
    /// <summary>
    /// The tile index
    /// </summary>
    protected int tileIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterImageCopy"/> class.
    /// </summary>
    /// <param name="scale">The scale.</param>
    /// <param name="data">The data.</param>
    /// <param name="tileIndex">The tile index.</param>
    /// <param name="layoutHost">The layout host.</param>
    public RasterImageCopy(float scale, FloatQuad2 data, int tileIndex, TextLayoutHost layoutHost)
        : base(scale, data, layoutHost)
    {
        this.tileIndex = tileIndex;
    }

    /// <summary>
    /// Creates the image for this element with its transformation applied
    /// </summary>
    /// <returns>The created image</returns>
    public RasterFrame CreateImage()
    {
        // The image is built from the tile index, and the element's transformation is applied
        // before it is returned.
        var image = LayoutHost.GetTextFrame().CreateImage(tileIndex, this);
        this.ApplyTransformation(image);
        return image;
    }

    /// <summary>
    /// Returns a clone of this element
    /// </summary>
    /// <returns><see cref="ImageElement"/> </returns>
    public override ImageElement Clone()
    {
        var copy = new RasterImageCopy(Scale, this.GetPathData(), tileIndex, LayoutHost);
        // The constructor takes no transform, so it is copied separately; the clone shares the
        // tile index and layout host.
        copy.SetTransform(GetTransform());
        return copy;
    }
}
