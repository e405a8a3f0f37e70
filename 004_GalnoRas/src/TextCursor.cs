/// <summary>
/// Holds the position and state of a text cursor.
/// </summary>
internal sealed class TextCursor
{
    private int currentX;
    private int currentY;
    /// <summary>
    /// The offsets, wrap flag and visibility are fixed at construction; only the position and
    /// selection change afterwards.
    /// </summary>
    private readonly int startOffset;
    private readonly int endOffset;
    private readonly bool wrapped;
    private readonly bool visible;
    /// <summary>
    /// Starts false and changes only through SetSelected.
    /// </summary>
    private bool selected;

    internal TextCursor(int startOffset, int endOffset, int currentX, int currentY, bool wrapped, bool visible)
    {
        this.startOffset = startOffset;
        this.endOffset = endOffset;
        this.currentX = currentX;
        this.currentY = currentY;
        this.wrapped = wrapped;
        this.visible = visible;
    }

    /// <summary>
    /// Moves the cursor by relative amounts; (10, 5) shifted by (-3, 2) becomes (7, 7).
    /// </summary>
    internal void Shift(int deltaX, int deltaY)
    {
        currentX += deltaX;
        currentY += deltaY;
    }

    public int GetStartOffset()
    {
        return startOffset;
    }

    public int GetEndOffset()
    {
        return endOffset;
    }

    public int GetCurrentX()
    {
        return currentX;
    }

    public int GetCurrentY()
    {
        return currentY;
    }

    public bool IsWrapped()
    {
        return wrapped;
    }

    public bool IsVisible()
    {
        return visible;
    }

    public bool IsSelected()
    {
        return selected;
    }

    public void SetSelected(bool value)
    {
        selected = value;
    }
}
