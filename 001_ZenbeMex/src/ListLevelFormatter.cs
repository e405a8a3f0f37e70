/// <summary>
/// Resolves the fill label for one list level from its stored index and the source's color context,
/// then applies cobr(ciut()) to the chosen label. Indices 1 to 999 select entry index-1 through
/// ciax, and indices from 1001 select entry index-1001 through ciaw; for example, 5 gives ciax(4)
/// and 1003 gives ciaw(2).
/// </summary>
internal sealed class ListLevelFormatter : ListLevelBase
{
    private int _numberId;

    public ListLevelFormatter()
    {
    }

    internal FillFormat2 ApplyLevelFormat(IBoundsSource source)
    {
        FillFormat2 label = BuildListLabelFromModel(source);
        label.cobr(ciut());
        return label;
    }

    private FillFormat2 BuildListLabelFromModel(IBoundsSource source)
    {
        FillFormat2 label = null;
        // Index 0, negative indices and exactly 1000 match neither range. Like a null context or a
        // null lookup, they end in a new DefaultListLevel below.
        if (1 <= GetLevelIndex() && GetLevelIndex() <= 999)
            label = GetLeadingFormat(source.fbbi());
        else if (GetLevelIndex() >= 1001)
            label = GetTrailingFormat(source.fbbi());
        if (label == null)
            label = new DefaultListLevel();
        return label;
    }

    private FillFormat2 GetTrailingFormat(ColorContext context)
    {
        if (context == null)
            return null;
        int idx = GetLevelIndex() - 1001;
        return context.ciaw(idx);
    }

    private FillFormat2 GetLeadingFormat(ColorContext context)
    {
        if (context == null)
            return null;
        int idx = GetLevelIndex() - 1;
        return context.ciax(idx);
    }

    internal int GetLevelIndex()
    {
        return _numberId;
    }

    internal void SetLevelIndex(int value)
    {
        _numberId = value;
    }
}
