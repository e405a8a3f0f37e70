/// <summary>
/// Base class holding read-only document settings
/// </summary>
internal abstract class DocumentSettingsBase
{
    /// <summary>
    /// Stored as given with no range check, so zero or negative values pass through unchanged.
    /// </summary>
    private int depth;
    private ElementDataType options;
    private bool useStyles;
    private bool useText;
    /// <summary>
    /// May be null; nothing in this class checks it.
    /// </summary>
    private string sourceName;
    /// <summary>
    /// Stored as given; zero or negative limits are not rejected here.
    /// </summary>
    private long sizeLimit;

    /// <summary>
    /// All six values are set only here, through private setters, so they stay fixed for the
    /// object's lifetime. Subclasses and callers can read them through the Get methods but cannot
    /// change them.
    /// </summary>
    public DocumentSettingsBase(int depth, ElementDataType options, bool useStyles, bool useText, string sourceName, long sizeLimit)
    {
        SetDepth(depth);
        SetOptions(options);
        SetUseStyles(useStyles);
        SetUseText(useText);
        SetSourceName(sourceName);
        SetSizeLimit(sizeLimit);
    }

    public int GetDepth()
    {
        return depth;
    }

    private void SetDepth(int value)
    {
        depth = value;
    }

    public ElementDataType GetOptions()
    {
        return options;
    }

    private void SetOptions(ElementDataType value)
    {
        options = value;
    }

    public bool GetUseStyles()
    {
        return useStyles;
    }

    private void SetUseStyles(bool value)
    {
        useStyles = value;
    }

    public bool GetUseText()
    {
        return useText;
    }

    private void SetUseText(bool value)
    {
        useText = value;
    }

    public string GetSourceName()
    {
        return sourceName;
    }

    private void SetSourceName(string value)
    {
        sourceName = value;
    }

    public long GetSizeLimit()
    {
        return sizeLimit;
    }

    private void SetSizeLimit(long value)
    {
        sizeLimit = value;
    }
}
