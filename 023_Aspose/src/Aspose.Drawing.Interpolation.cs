using System.Drawing;

/// <summary>
/// Holds the settings used when resizing an image.
/// </summary>
internal sealed class ResizeOptions
{
    #region Fields

    private int _workerCount;
    private ResampleFilter _resampleMode;
    private BoundaryMode _boundaryMode;
    private ScaleMode _scaleMode;
    private ColorSpaceKind _colorSpaceKind;
    #endregion

    #region C'Tor

    /// <summary>
    /// Initializes a new instance of the <see cref="ResizeOptions"/> class with default parameters.
    /// </summary>
    public ResizeOptions()
        : this(ResampleFilter.BilinearResample, BoundaryMode.Clamp, ScaleMode.Proportional, default(ColorSpaceKind), 256)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ResizeOptions"/> class with specified parameters.
    /// </summary>
    /// <param name="resampleMode">Resample mode.</param>
    /// <param name="boundaryMode">Boundary mode.</param>
    /// <param name="scaleMode">Scale mode.</param>
    /// <param name="colorSpaceKind">Color space kind.</param>
    /// <param name="workerCount">Worker count.</param>
    internal ResizeOptions(
        ResampleFilter resampleMode,
        BoundaryMode boundaryMode = default(BoundaryMode),
        ScaleMode scaleMode = default(ScaleMode),
        ColorSpaceKind colorSpaceKind = default(ColorSpaceKind),
        int workerCount = 0)
    {
        // Every value goes through its setter, so the constructor and later setters store values
        // the same way.
        SetResampleMode(resampleMode);
        SetBoundaryMode(boundaryMode);
        SetScaleMode(scaleMode);
        SetColorSpaceKind(colorSpaceKind);
        // The value is stored as given; zero and negative counts are not rejected here.
        SetWorkerCount(workerCount);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the worker count.
    /// </summary>
    public int GetWorkerCount()
    {
        return _workerCount;
    }

    /// <summary>
    /// Sets the worker count.
    /// </summary>
    public void SetWorkerCount(int value)
    {
        // No range check is made here.
        _workerCount = value;
    }

    /// <summary>
    /// Gets the resample mode.
    /// </summary>
    public ResampleFilter GetResampleMode()
    {
        return _resampleMode;
    }

    /// <summary>
    /// Sets the resample mode.
    /// </summary>
    public void SetResampleMode(ResampleFilter value)
    {
        _resampleMode = value;
    }

    /// <summary>
    /// Gets the boundary mode.
    /// </summary>
    public BoundaryMode GetBoundaryMode()
    {
        return _boundaryMode;
    }

    /// <summary>
    /// Sets the boundary mode.
    /// </summary>
    public void SetBoundaryMode(BoundaryMode value)
    {
        _boundaryMode = value;
    }

    /// <summary>
    /// Gets the scale mode.
    /// </summary>
    public ScaleMode GetScaleMode()
    {
        return _scaleMode;
    }

    /// <summary>
    /// Sets the scale mode.
    /// </summary>
    public void SetScaleMode(ScaleMode value)
    {
        _scaleMode = value;
    }

    /// <summary>
    /// Gets the color space kind.
    /// </summary>
    public ColorSpaceKind GetColorSpaceKind()
    {
        return _colorSpaceKind;
    }

    /// <summary>
    /// Sets the color space kind.
    /// </summary>
    public void SetColorSpaceKind(ColorSpaceKind value)
    {
        _colorSpaceKind = value;
    }

    #endregion

}
