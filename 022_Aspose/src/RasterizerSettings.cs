/// <summary>
/// Holds the settings of a rasterization.
/// </summary>
internal sealed class RasterizerSettings
{
    /// <summary>
    /// Every field keeps its default of 0, 0.0 or null until its setter runs, since the constructor
    /// assigns nothing.
    /// </summary>
    private double _scaleFactor;
    private int _strokeWidth;
    private int _offsetX;
    private int _offsetY;
    private int _colorDepth;
    private ColorPalette _palette;
    private int _sampleCount;
    private int _paddingLeft;
    private int _paddingRight;
    private int _paddingTop;
    private int _paddingBottom;
    private int _rowStride;
    /// <summary>
    /// The setter stores the array reference itself, so later changes to that array are seen
    /// through GetLookupTable.
    /// </summary>
    private int[] _lookupTable;
    private int _maxLevel;
    /// <summary>
    /// This array is also stored by reference, like the lookup table.
    /// </summary>
    private ImageRecords.ChunkHeader[] _levels;
    private int _startIndex;
    private int _endIndex;
    private int _passes;
    private int _cacheSize;
    private LayoutState _canvas;

    /// <summary>
    /// Nothing is initialized here; callers must set each value they need.
    /// </summary>
    public RasterizerSettings()
    {
    }

    public double GetScaleFactor()
    {
        return this._scaleFactor;
    }

    /// <summary>
    /// No range check is made; the value is stored as given.
    /// </summary>
    public void SetScaleFactor(double value)
    {
        this._scaleFactor = value;
    }

    public int GetStrokeWidth()
    {
        return this._strokeWidth;
    }

    public void SetStrokeWidth(int value)
    {
        this._strokeWidth = value;
    }

    public int GetOffsetX()
    {
        return this._offsetX;
    }

    public void SetOffsetX(int value)
    {
        this._offsetX = value;
    }

    public int GetOffsetY()
    {
        return this._offsetY;
    }

    public void SetOffsetY(int value)
    {
        this._offsetY = value;
    }

    public int GetColorDepth()
    {
        return this._colorDepth;
    }

    public void SetColorDepth(int value)
    {
        this._colorDepth = value;
    }

    public ColorPalette GetPalette()
    {
        return this._palette;
    }

    public void SetPalette(ColorPalette value)
    {
        this._palette = value;
    }

    public int GetSampleCount()
    {
        return this._sampleCount;
    }

    public void SetSampleCount(int value)
    {
        this._sampleCount = value;
    }

    public int GetPaddingLeft()
    {
        return this._paddingLeft;
    }

    /// <summary>
    /// The padding setters accept any value, including negatives, without checking.
    /// </summary>
    public void SetPaddingLeft(int value)
    {
        this._paddingLeft = value;
    }

    public int GetPaddingRight()
    {
        return this._paddingRight;
    }

    public void SetPaddingRight(int value)
    {
        this._paddingRight = value;
    }

    public int GetPaddingTop()
    {
        return this._paddingTop;
    }

    public void SetPaddingTop(int value)
    {
        this._paddingTop = value;
    }

    public int GetPaddingBottom()
    {
        return this._paddingBottom;
    }

    public void SetPaddingBottom(int value)
    {
        this._paddingBottom = value;
    }

    public int GetRowStride()
    {
        return this._rowStride;
    }

    public void SetRowStride(int value)
    {
        this._rowStride = value;
    }

    public int[] GetLookupTable()
    {
        return this._lookupTable;
    }

    public void SetLookupTable(int[] value)
    {
        this._lookupTable = value;
    }

    public int GetMaxLevel()
    {
        return this._maxLevel;
    }

    public void SetMaxLevel(int value)
    {
        this._maxLevel = value;
    }

    public ImageRecords.ChunkHeader[] GetLevels()
    {
        return this._levels;
    }

    public void SetLevels(ImageRecords.ChunkHeader[] value)
    {
        this._levels = value;
    }

    public int GetStartIndex()
    {
        return this._startIndex;
    }

    /// <summary>
    /// Start and end indexes are stored independently; nothing here keeps the start at or below the
    /// end.
    /// </summary>
    public void SetStartIndex(int value)
    {
        this._startIndex = value;
    }

    public int GetEndIndex()
    {
        return this._endIndex;
    }

    public void SetEndIndex(int value)
    {
        this._endIndex = value;
    }

    public int GetPasses()
    {
        return this._passes;
    }

    public void SetPasses(int value)
    {
        this._passes = value;
    }

    public int GetCacheSize()
    {
        return this._cacheSize;
    }

    public void SetCacheSize(int value)
    {
        this._cacheSize = value;
    }

    public LayoutState GetCanvas()
    {
        return this._canvas;
    }

    public void SetCanvas(LayoutState value)
    {
        this._canvas = value;
    }
}
