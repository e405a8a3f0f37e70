/// <summary>
/// Holds a transformation matrix, a clipping region and a bounding box.
/// </summary>
internal sealed class RenderClipState
{
    private Aspose.PSD.Matrix _matrix;

    private System.Drawing.Region _clippingRegion;

    private Aspose.PSD.RectangleF _boundingBox;

    public RenderClipState()
    {
        // Starts with a new matrix and a new region; the bounds stay at their default.
        this.SetTransform(new Aspose.PSD.Matrix());
        this.SetClipRegion(new System.Drawing.Region());
    }

    /// <summary>
    /// Gets transformation matrix.
    /// </summary>
    /// <returns>Transformation matrix.</returns>
    public Aspose.PSD.Matrix GetTransform()
    {
        return this._matrix;
    }

    public void SetTransform(Aspose.PSD.Matrix value)
    {
        this._matrix = value;
    }

    /// <summary>
    /// Gets clipping region.
    /// </summary>
    /// <returns>Clipping region.</returns>
    public System.Drawing.Region GetClipRegion()
    {
        return this._clippingRegion;
    }

    public void SetClipRegion(System.Drawing.Region value)
    {
        this._clippingRegion = value;
    }

    /// <summary>
    /// Gets bounding box.
    /// </summary>
    /// <returns>Bounding box.</returns>
    public Aspose.PSD.RectangleF GetBounds()
    {
        return this._boundingBox;
    }

    public void SetBounds(Aspose.PSD.RectangleF value)
    {
        this._boundingBox = value;
    }
}
