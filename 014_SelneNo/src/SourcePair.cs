/// <summary>
/// Holds two DataSource references fixed at construction and returns them unchanged; there are no
/// setters to replace them.
/// </summary>
internal sealed class SourcePair
{
    private DataSource _first;
    private DataSource _second;

    internal SourcePair(
        DataSource first,
        DataSource second)
    {
        this._first = first;
        this._second = second;
    }

    public DataSource GetFirst()
    {
        return _first;
    }

    public DataSource GetSecond()
    {
        return _second;
    }
}
