using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Represents RenderGlobal object.
/// </summary>
internal sealed class RenderGlobalObject : CadBaseObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RenderGlobalObject"/> class.
    /// </summary>
    public RenderGlobalObject()
        : base()
    {
        // The type name is set in the constructor so every instance reports itself as
        // RENDERGLOBAL.
        this.SetObjectTypeName(CadObjectTypeName.RENDERGLOBAL);
    }

    /// <summary>
    /// These fields are plain storage: the setters accept any value, with no range check and no
    /// null check on the label.
    /// </summary>
    private int _displayMode;
    private int _sampleCount;
    private int _qualityLevel;
    private bool _enabled;
    private string _label;
    private int _maxDepth;
    private int _tileSize;
    private bool _useSky;
    private bool _useLights;

    /// <summary>
    /// Gets the display mode.
    /// </summary>
    public int GetDisplayMode()
    {
        return this._displayMode;
    }

    /// <summary>
    /// Sets the display mode.
    /// </summary>
    public void SetDisplayMode(int value)
    {
        this._displayMode = value;
    }

    /// <summary>
    /// Gets the sample count.
    /// </summary>
    public int GetSampleCount()
    {
        return this._sampleCount;
    }

    /// <summary>
    /// Sets the sample count.
    /// </summary>
    public void SetSampleCount(int value)
    {
        this._sampleCount = value;
    }

    /// <summary>
    /// Gets the quality level.
    /// </summary>
    public int GetQualityLevel()
    {
        return this._qualityLevel;
    }

    /// <summary>
    /// Sets the quality level.
    /// </summary>
    public void SetQualityLevel(int value)
    {
        this._qualityLevel = value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is enabled.
    /// </summary>
    public bool GetEnabled()
    {
        return this._enabled;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is enabled.
    /// </summary>
    public void SetEnabled(bool value)
    {
        this._enabled = value;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    public string GetLabel()
    {
        return this._label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    public void SetLabel(string value)
    {
        this._label = value;
    }

    /// <summary>
    /// Gets the maximum depth.
    /// </summary>
    public int GetMaxDepth()
    {
        return this._maxDepth;
    }

    /// <summary>
    /// Sets the maximum depth.
    /// </summary>
    public void SetMaxDepth(int value)
    {
        this._maxDepth = value;
    }

    /// <summary>
    /// Gets the tile size.
    /// </summary>
    public int GetTileSize()
    {
        return this._tileSize;
    }

    /// <summary>
    /// Sets the tile size.
    /// </summary>
    public void SetTileSize(int value)
    {
        this._tileSize = value;
    }

    /// <summary>
    /// Gets a value indicating whether the sky is used.
    /// </summary>
    public bool GetUseSky()
    {
        return this._useSky;
    }

    /// <summary>
    /// Sets a value indicating whether the sky is used.
    /// </summary>
    public void SetUseSky(bool value)
    {
        this._useSky = value;
    }

    /// <summary>
    /// Gets a value indicating whether lights are used.
    /// </summary>
    public bool GetUseLights()
    {
        return this._useLights;
    }

    /// <summary>
    /// Sets a value indicating whether lights are used.
    /// </summary>
    public void SetUseLights(bool value)
    {
        this._useLights = value;
    }

    #region Visiting
    /// <summary>
    /// Accepts the specified visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void AcceptVisitor(ICadEntityVisitor visitor)
    {
        ((CadObjectVisitor2)visitor).VisitCadAcDbSortEntsTable(this);
    }

    #endregion
}
