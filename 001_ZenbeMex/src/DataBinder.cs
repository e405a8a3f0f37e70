/// <summary>
/// SetValue keeps the source of the given CountedItem. Each GetValue call builds a new
/// LayoutBuilder5 over that source and pairs it with the builder's key.
/// </summary>
internal sealed class DataBinder : IValueHolder4
{
    private RandomSource3 source;

    public DataBinder()
    {
    }

    public void SetValue(CountedItem bookmarkEnd)
    {
        source = bookmarkEnd.GetSource();
    }

    public QueryPair GetValue()
    {
        LayoutBuilder5 builder = new LayoutBuilder5(source);
        return new QueryPair(builder.GetKey(), builder);
    }
}
