/// <summary>
/// Singleton IGridHolder that backs lines with TextSnapshot and grids with ChainedTextBuilder.
/// Methods that take line collections cast them to TextSnapshot, so any other implementation throws
/// InvalidCastException.
/// </summary>
sealed class DefaultValueConverter : IGridHolder
{
    public static readonly DefaultValueConverter Instance = new DefaultValueConverter();

    bool IGridHolder.ContainsLines(ILineCollection lines)
    {
        // A null collection counts the same as one whose text is empty: both return true.
        if (lines == null)
        {
            return true;
        }

        return string.IsNullOrEmpty(((TextSnapshot)lines).GetText());
    }

    ILineCollection IGridHolder.GetLine(string text)
    {
        return TextSnapshot.Create(text);
    }

    IGridCollection IGridHolder.GetGrid()
    {
        return new ChainedTextBuilder();
    }

    IGridCollection IGridHolder.SetGrid(ILineCollection lines)
    {
        var text = new System.Text.StringBuilder(((TextSnapshot)lines).GetText());
        return new ChainedTextBuilder(text);
    }

    IGridCollection IGridHolder.GetLineAt(int capacity)
    {
        return new ChainedTextBuilder(capacity);
    }

    ILineCollection IGridHolder.GetLines()
    {
        return TextSnapshot.Empty;
    }
}
