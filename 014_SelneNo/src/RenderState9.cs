using SelneNo;

/// <summary>
/// Holds tile data and placement values used while rendering.
/// </summary>
internal sealed class RenderState9
{
    /// <summary>
    /// The tile bytes.
    /// </summary>
    private byte[][] tileData;

    /// <summary>
    /// The clip left value.
    /// </summary>
    private float clipLeft = -1;

    /// <summary>
    /// The clip top value.
    /// </summary>
    private float clipTop = -1;

    /// <summary>
    /// The zoom value.
    /// </summary>
    private float zoom = 100;

    /// <summary>
    /// The start X position.
    /// </summary>
    private float offsetX;

    /// <summary>
    /// The start Y position.
    /// </summary>
    private float offsetY;

    /// <summary>
    /// The resolution.
    /// </summary>
    private float resolution;

    /// <summary>
    /// The source image.
    /// </summary>
    private RasterImage sourceImage;

    /// <summary>
    /// Gets the tile bytes.
    /// </summary>
    /// <returns>The tile bytes.</returns>
    public byte[][] GetTileData()
    {
        return tileData;
    }

    /// <summary>
    /// Sets the tile bytes.
    /// </summary>
    /// <param name="value">The tile bytes.</param>
    public void SetTileData(byte[][] value)
    {
        // The array is stored as given, not copied.
        this.tileData = value;
    }

    /// <summary>
    /// Gets the clip left value.
    /// </summary>
    /// <returns>The clip left value.</returns>
    public float GetClipLeft()
    {
        // The setters are private and nothing in this class calls them, so every value except the
        // tile data keeps its initial value. That means the clip values stay -1, the zoom stays
        // 100 and the rest stay zero or null.
        return this.clipLeft;
    }

    /// <summary>
    /// Sets the clip left value.
    /// </summary>
    /// <param name="value">The clip left value.</param>
    private void SetClipLeft(float value)
    {
        this.clipLeft = value;
    }

    /// <summary>
    /// Gets the clip top value.
    /// </summary>
    /// <returns>The clip top value.</returns>
    public float GetClipTop()
    {
        return this.clipTop;
    }

    /// <summary>
    /// Sets the clip top value.
    /// </summary>
    /// <param name="value">The clip top value.</param>
    private void SetClipTop(float value)
    {
        this.clipTop = value;
    }

    /// <summary>
    /// Gets the zoom value.
    /// </summary>
    /// <returns>The zoom value.</returns>
    public float GetZoom()
    {
        return this.zoom;
    }

    /// <summary>
    /// Sets the zoom value.
    /// </summary>
    /// <param name="value">The zoom value.</param>
    private void SetZoom(float value)
    {
        this.zoom = value;
    }

    /// <summary>
    /// Gets the start X position.
    /// </summary>
    /// <returns>The start X position.</returns>
    public float GetOffsetX()
    {
        return this.offsetX;
    }

    /// <summary>
    /// Sets the start X position.
    /// </summary>
    /// <param name="value">The start X position.</param>
    private void SetOffsetX(float value)
    {
        this.offsetX = value;
    }

    /// <summary>
    /// Gets the start Y position.
    /// </summary>
    /// <returns>The start Y position.</returns>
    public float GetOffsetY()
    {
        return this.offsetY;
    }

    /// <summary>
    /// Sets the start Y position.
    /// </summary>
    /// <param name="value">The start Y position.</param>
    private void SetOffsetY(float value)
    {
        this.offsetY = value;
    }

    /// <summary>
    /// Gets the resolution.
    /// </summary>
    /// <returns>The resolution.</returns>
    public float GetResolution()
    {
        return this.resolution;
    }

    /// <summary>
    /// Sets the resolution.
    /// </summary>
    /// <param name="value">The resolution.</param>
    private void SetResolution(float value)
    {
        this.resolution = value;
    }

    /// <summary>
    /// Gets the source image.
    /// </summary>
    /// <returns>The source image.</returns>
    public RasterImage GetSourceImage()
    {
        return this.sourceImage;
    }

    /// <summary>
    /// Sets the source image.
    /// </summary>
    /// <param name="value">The source image.</param>
    private void SetSourceImage(RasterImage value)
    {
        this.sourceImage = value;
    }
}
