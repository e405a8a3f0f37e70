/// <summary>
/// Keeps the source of the last item passed to SetValue, and each GetValue opens a fresh cursor on
/// it, paired with its current value.
/// </summary>
internal sealed class CursorFactory : IValueHolder4
{
    public CursorFactory()
    {
    }

    public void SetValue(CountedItem item)
    {
        source = item.GetSource();
    }

    public QueryPair GetValue()
    {
        SourceCursor cursor = new SourceCursor(source);
        return new QueryPair(cursor.GetCurrent(), cursor);
    }

    private RandomSource3 source;
}
