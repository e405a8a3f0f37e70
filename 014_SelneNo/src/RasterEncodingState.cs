using SelneNo;

/// <summary>
/// Represents data
/// </summary>
internal sealed class RasterEncodingState
{
    #region Public Methods
    /// <summary>
    /// Gets the tile data.
    /// </summary>
    /// <returns>data array</returns>
    public byte[][] GetTileData()
    {
        // Returns the stored array itself, so writes by the caller change this state.
        return this.tileData;
    }

    /// <summary>
    /// Sets the tile data.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetTileData(byte[][] value)
    {
        // Keeps the caller's array without copying it. Null is accepted and returned as is.
        this.tileData = value;
    }

    /// <summary>
    /// Gets the left bound.
    /// </summary>
    /// <returns>left bound</returns>
    public float GetLeftBound()
    {
        return this.leftBound;
    }

    /// <summary>
    /// Sets the left bound.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetLeftBound(float value)
    {
        this.leftBound = value;
    }

    /// <summary>
    /// Gets the right bound.
    /// </summary>
    /// <returns>right bound</returns>
    public float GetRightBound()
    {
        return this.rightBound;
    }

    /// <summary>
    /// Sets the right bound.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetRightBound(float value)
    {
        this.rightBound = value;
    }

    /// <summary>
    /// Gets the quality.
    /// </summary>
    /// <returns>quality</returns>
    public float GetQuality()
    {
        return this.quality;
    }

    /// <summary>
    /// Stores the value without any range check.
    /// </summary>
    private void SetQuality(float value)
    {
        this.quality = value;
    }

    /// <summary>
    /// Gets the brightness.
    /// </summary>
    /// <returns>brightness</returns>
    public float GetBrightness()
    {
        return this.brightness;
    }

    /// <summary>
    /// Sets the brightness.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetBrightness(float value)
    {
        this.brightness = value;
    }

    /// <summary>
    /// Gets the contrast.
    /// </summary>
    /// <returns>contrast</returns>
    public float GetContrast()
    {
        return this.contrast;
    }

    /// <summary>
    /// Sets the contrast.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetContrast(float value)
    {
        this.contrast = value;
    }

    /// <summary>
    /// Gets the gamma.
    /// </summary>
    /// <returns>gamma</returns>
    public float GetGamma()
    {
        return this.gamma;
    }

    /// <summary>
    /// Sets the gamma.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetGamma(float value)
    {
        this.gamma = value;
    }

    /// <summary>
    /// Gets the source image.
    /// </summary>
    /// <returns>image</returns>
    public RasterImage GetSourceImage()
    {
        // Null until a source image has been set.
        return this.sourceImage;
    }

    /// <summary>
    /// Sets the source image.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetSourceImage(RasterImage value)
    {
        this.sourceImage = value;
    }
    #endregion Public Methods

    #region Private Fields

    private byte[][] tileData;

    /// <summary>
    /// Brightness, contrast and gamma start at 0.
    /// </summary>
    private float brightness;

    private float contrast;

    private float gamma;

    private RasterImage sourceImage;

    /// <summary>
    /// Both bounds start at -1 and quality at 100.
    /// </summary>
    private float leftBound = -1f;

    private float rightBound = -1f;

    private float quality = 100f;
    #endregion Private Fields
}
