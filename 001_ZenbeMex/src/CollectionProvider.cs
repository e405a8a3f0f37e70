/// <summary>
/// Holds one filter, from Filter.cuax() when none is passed in, and GetCollection asks that filter
/// for its item list through cubc.
/// </summary>
internal class CollectionProvider : BitmapSourceBase
{
    private readonly Filter<BitmapSourceBase> source;
    internal CollectionProvider(in Filter<BitmapSourceBase> filter)
    {
        this.source = filter;
    }
    internal CollectionProvider() : this(Filter<BitmapSourceBase>.cuax())
    {
    }
    internal ItemList<BitmapSourceBase> GetCollection()
    {
        return this.GetSource().cubc();
    }
    internal Filter<BitmapSourceBase> GetSource()
    {
        return this.source;
    }
}
