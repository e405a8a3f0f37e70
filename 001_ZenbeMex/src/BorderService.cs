/// <summary>
/// Holds an indent level. ApplyIndent returns the list-table entry at index level − 1, marked with
/// IsStyleDefined, so level 1 reads GetAt(0); level 0 or missing list tables give a new LineFormat.
/// </summary>
internal sealed class BorderService : RowFormatBase
{
    private int mIndentLevel;

    internal LineFormat ApplyIndent(RenderContext6 context)
    {
        if (GetIndentLevel() == 0 || context.GetListTables() == null)
        {
            return new LineFormat();
        }
        LineFormat list = context.GetListTables().GetAt(GetIndentLevel() - 1);
        list.SetListStyle(IsStyleDefined());
        return list;
    }

    internal int GetIndentLevel()
    {
        return mIndentLevel;
    }

    internal void SetIndentLevel(int value)
    {
        mIndentLevel = value;
    }
}
