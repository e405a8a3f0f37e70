/// <summary>
/// Layout node that renders a raster image.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Correct")]
internal sealed class ImageRenderNode : LayoutBox
{
    /// <summary>
    /// The image
    /// </summary>
    private readonly System.Drawing.Image image;

    /// <summary>
    /// The draw node
    /// </summary>
    private RasterImageNode renderNode;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageRenderNode" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="margins">The margins.</param>
    public ImageRenderNode(System.Drawing.Image image, FloatQuad2 margins)
    {
        this.image = image;
        this.SetMargins(margins);
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <value>
    /// The size.
    /// </value>
    public override System.Drawing.SizeF GetSize()
    {
        return new System.Drawing.SizeF(
            this.image.Size.Width + this.GetMargins().GetSecondValue() + this.GetMargins().GetThirdValue(),
            this.image.Size.Height + this.GetMargins().GetFirstValue() + this.GetMargins().GetFourthValue());
    }

    /// <summary>
    /// Gets the draw nodes.
    /// </summary>
    /// <returns>
    /// Draw nodes
    /// </returns>
    public override Aspose.Rendering.GarmenixNode[] BuildNodes()
    {
        return new Aspose.Rendering.GarmenixNode[]
        {
            this.GetRenderNode()
        };
    }

    /// <summary>
    /// Gets the draw node.
    /// </summary>
    /// <returns>Draw node</returns>
    public RasterImageNode GetRenderNode()
    {
        if (this.renderNode == null)
        {
            using (var memoryStream = new TempFileStream())
            {
                this.image.Save(memoryStream, this.image.RawFormat);
                memoryStream.Flush();
                var location = new System.Drawing.PointF(this.GetLocation().X + this.GetMargins().GetSecondValue(), this.GetLocation().Y + this.GetMargins().GetFirstValue());
                this.renderNode = new RasterImageNode(location, this.image.Size, memoryStream);
            }
        }

        return this.renderNode;
    }
}
