internal sealed partial class DualSource : ValueNodeBase
{
    private ContentHolder2 content;
    private CssLength cssLength;
    /// <summary>
    /// Set true by SetCssLength and false by SetContent, so it tells which of the two fields was
    /// assigned most recently.
    /// </summary>
    private bool isCssLength;

    internal static DualSource Create(ValueBase value)
    {
        return new DualSource(value);
    }

    public CssLength GetDjk()
    {
        return cssLength;
    }

    private void SetCssLength(CssLength value)
    {
        isCssLength = true;
        cssLength = value;
    }

    public ContentHolder2 GetIym()
    {
        return content;
    }

    private void SetContent(ContentHolder2 value)
    {
        // The previous cssLength is left in place, so callers choose the getter by IsDjkMode
        // rather than by checking a field for a default value.
        isCssLength = false;
        content = value;
    }

    public bool IsDjkMode()
    {
        return isCssLength;
    }
}
