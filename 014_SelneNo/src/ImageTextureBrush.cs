/*
 * A texture brush that holds image bytes together with optional colours, bounds and a maximum
 * dimension. The public constructors set an identity transform and a wrap mode that defaults to
 * Tile.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

[Configuration(FormatKind.Explicit)]
internal sealed class ImageTextureBrush : WrappedBrushBase
{
    [Serialized]
    private ArgbColor[] colors;
    [Serialized]
    private byte[] imageData;
    /// <summary>
    /// Stays at float.MinValue until SetMaxDimension is called.
    /// </summary>
    [Serialized]
    private float maxDimension = float.MinValue;
    /// <summary>
    /// Stays RectangleF.Empty until SetBounds is called.
    /// </summary>
    [Serialized]
    private RectangleF bounds = RectangleF.Empty;

    /// <summary>
    /// Sets no image data, transform or wrap mode, unlike the public constructors.
    /// </summary>
    [DefaultConstructor]
    private ImageTextureBrush() : base(Aspose.Drawing.DrBrushType.Texture) { }

    public ImageTextureBrush(byte[] imageData) : this(imageData, WrapMode.Tile)
    {
    }

    public ImageTextureBrush(byte[] imageData, WrapMode wrapMode) : base(Aspose.Drawing.DrBrushType.Texture)
    {
        SetImageData(imageData);
        SetTransform(new Transform2D());
        SetWrapMode(wrapMode);
    }

    public byte[] GetImageData()
    {
        return imageData;
    }

    public void SetImageData(byte[] value)
    {
        // Stores the array reference, so later edits by the caller show through.
        imageData = value;
    }

    public float GetMaxDimension()
    {
        return maxDimension;
    }

    public void SetMaxDimension(float value)
    {
        maxDimension = value;
    }

    public ArgbColor[] GetColors()
    {
        return colors;
    }

    public void SetColors(ArgbColor[] value)
    {
        colors = value;
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }
}
