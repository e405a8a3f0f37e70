/// <summary>
/// A mutable record of a start index, an end index, a label, a depth and an enabled flag, with one
/// getter and one setter per field. No setter validates its input, so nothing keeps start at or
/// below end or depth non-negative. Fields begin at zero, null and false.
/// </summary>
internal sealed class RenderState6
{
    #region Fields

    private int startIndex;
    private int endIndex;
    private string label;
    private int depth;
    private bool enabled;

    #endregion

    #region Methods

    public int GetStartIndex()
    {
        return startIndex;
    }

    public void SetStartIndex(int value)
    {
        startIndex = value;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }

    public void SetEndIndex(int value)
    {
        endIndex = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    #endregion
}
