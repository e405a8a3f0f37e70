/// <summary>
/// Holds six values: a PayloadBase, three ints, a BitmapColorMode and a BitmapDataType2. Each is
/// exposed through a public getter and setter pair with no checks, so any value, null included, is
/// stored and returned exactly as given.
/// </summary>
internal sealed class TextStyle5 : ChunkBase
{
    #region Fields

    private PayloadBase font;
    private int width;
    private BitmapColorMode pen;
    private int startIndex;
    private BitmapDataType2 endIndex;
    private int spacing;

    #endregion

    #region Properties

    public PayloadBase GetFont()
    {
        return font;
    }

    public void SetFont(PayloadBase value)
    {
        font = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public BitmapColorMode GetPen()
    {
        return pen;
    }

    public void SetPen(BitmapColorMode value)
    {
        pen = value;
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    public void SetStartIndex(int value)
    {
        startIndex = value;
    }

    public BitmapDataType2 GetEndIndex()
    {
        return endIndex;
    }

    public void SetEndIndex(BitmapDataType2 value)
    {
        endIndex = value;
    }

    public int GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(int value)
    {
        spacing = value;
    }

    #endregion
}
