using System.Drawing.Drawing2D;

/// <summary>
/// Base class for tiled brushes.
/// </summary>
internal abstract partial class BrushTileBase : Brush2
{
    #region Fields

    private TransformMatrix transformMatrix;
    private WrapMode wrapMode;

    #endregion
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="BrushTileBase"/> class.
    /// </summary>
    protected BrushTileBase(WrapMode wrapMode, BrushKind kind)
        : this(kind)
    {
        this.SetTilingMode(wrapMode);
    }

    #endregion
    #region Public methods

    /// <summary>
    /// Gets the brush transform matrix.
    /// </summary>
    public TransformMatrix GetBrush()
    {
        // Created on first read, so GetBrush never returns null, even after SetBrush(null).
        if (this.transformMatrix == null)
        {
            this.transformMatrix = new TransformMatrix();
        }

        return this.transformMatrix;
    }

    /// <summary>
    /// Sets the brush transform matrix.
    /// </summary>
    public void SetBrush(TransformMatrix value)
    {
        this.transformMatrix = value;
    }

    /// <summary>
    /// Gets the wrap mode.
    /// </summary>
    public WrapMode GetTilingMode()
    {
        return this.wrapMode;
    }

    /// <summary>
    /// Sets the wrap mode.
    /// </summary>
    public void SetTilingMode(WrapMode value)
    {
        this.wrapMode = value;
    }
    #endregion
    #region Protected and internal methods

    /// <summary>
    /// Clones the current instance.
    /// </summary>
    /// <returns>Clone of the current instance.</returns>
    public override Brush2 Clone()
    {
        BrushTileBase clone = (BrushTileBase)base.Clone();
        // The clone receives a Clone() of the matrix instead of this brush's own instance. Calling
        // GetBrush here also creates the original's matrix if none existed.
        clone.SetBrush(this.GetBrush().Clone());
        return clone;
    }
    #endregion
}
