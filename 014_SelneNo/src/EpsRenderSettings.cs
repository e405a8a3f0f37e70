using System.Collections.Generic;
using SelneNo.MemoryManagement;
using SelneNo.Shapes;

/// <summary>
/// Holds the page settings used to render an EPS image.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class EpsRenderSettings
{
    SelneNo.SizeF userClip;
    System.Drawing.RectangleF currentSize;
    System.Drawing.RectangleF boundingBox;
    SelneNo.Color backgroundColor;
    float borderX;
    float borderY;
    bool isFlipped;
    System.Collections.Generic.Dictionary<string, string> replaceTextMapping;

    /// <summary>
    /// Initializes a new instance of the <see cref="EpsRenderSettings"/> class.
    /// </summary>
    /// <param name="eps">The EPS image.</param>
    /// <param name="options">The rasterization options.</param>
    [Newtonsoft.Json.JsonConstructorAttribute]
    public EpsRenderSettings(
        SelneNo.FileFormats.Eps.EpsImage eps,
        SelneNo.ImageOptions.VectorRasterizationOptions options)
    {
		BoundingBox = GeometryConverter2.ToDrawing(eps.BoundingBox);
        CurrentSize = MathHelper.aodt(GeometryConverter2.ToDrawing(eps.Bounds));
        IsFlipped = eps.FlipY;

        var optionsRaster = options;

        // The image bounds set the clip when there are no options, the page size is empty, or the
        // page size equals the image size. Any other page size replaces them.
        if (optionsRaster == null || optionsRaster.PageSize.IsEmpty || optionsRaster.PageSize == eps.Size)
        {
            UserClip = new SelneNo.SizeF(
                (float)MathHelper.aodt(eps.Bounds.Width),
                (float)MathHelper.aodt(eps.Bounds.Height));
        }
        else
        {
            UserClip = new SelneNo.SizeF(
                (float)MathHelper.aodt(optionsRaster.PageSize.Width),
                (float)MathHelper.aodt(optionsRaster.PageSize.Height));
        }

        // Without options the borders stay 0, the background keeps its default and
        // ReplaceTextMapping stays null.
        if (optionsRaster != null)
        {
            BorderX = (float)MathHelper.aodt(optionsRaster.BorderX);
            BorderY = (float)MathHelper.aodt(optionsRaster.BorderY);
            BackgroundColor = optionsRaster.BackgroundColor;
            // This stores the same dictionary instance, so later changes to the options' mapping
            // show up here.
            ReplaceTextMapping = optionsRaster.ReplaceTextMapping;
        }
    }

    /// <summary>
    /// Gets the UserClip
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public SelneNo.SizeF UserClip { get => userClip; private set => userClip = value; }

    /// <summary>
    /// Gets the CurrentSize
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public System.Drawing.RectangleF CurrentSize { get => currentSize; private set => currentSize = value; }

    /// <summary>
    /// Gets the BoundingBox
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public System.Drawing.RectangleF BoundingBox { get => boundingBox; private set => boundingBox = value; }

    /// <summary>
    /// Gets the BackgroundColor
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public SelneNo.Color BackgroundColor { get => backgroundColor; private set => backgroundColor = value; }

    /// <summary>
    /// Gets the BorderX
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public float BorderX { get => borderX; private set => borderX = value; }

    /// <summary>
    /// Gets the BorderY
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public float BorderY { get => borderY; private set => borderY = value; }

    /// <summary>
    /// Gets the IsFlipped
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public bool IsFlipped { get => isFlipped; private set => isFlipped = value; }

    /// <summary>
    /// Gets or sets the value of ReplaceTextMapping property
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    public System.Collections.Generic.Dictionary<string, string> ReplaceTextMapping { get => replaceTextMapping; set => replaceTextMapping = value; }

    /// <summary>
    /// Builds the page transform.
    /// </summary>
    /// <returns>The <see cref="TransformMatrix"/></returns>
    public TransformMatrix BuildTransform()
    {
        // The calls are order-sensitive. Border offsets go first, then the clip-to-size ratios,
        // then the optional flip pair. Reordering them changes the matrix.
        TransformMatrix result = new TransformMatrix();
        result.bonq(this.BorderX, this.BorderY);
        // This scale maps the current size onto the clip. For example, a clip of 200x300 over a
        // current size of 100x100 gives 2 and 3. A zero current width or height yields an infinite
        // or NaN float ratio.
        result.bonp(this.UserClip.Width / this.CurrentSize.Width, this.UserClip.Height / this.CurrentSize.Height);

        // The flip pair only applies when IsFlipped is set. It passes -X and Y + Height of the
        // bounding box, then 1 and -1.
        if (this.IsFlipped)
        {
            result.bonq(-this.BoundingBox.X, this.BoundingBox.Y + BoundingBox.Height);
            result.bonp(1, -1);
        }
        return result;
    }
}
