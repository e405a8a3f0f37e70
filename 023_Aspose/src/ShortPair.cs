/// <summary>
/// Holds two short values with plain getters and setters; this constructor passes the source only
/// to RecordBase4, so both shorts start at zero.
/// </summary>
internal sealed class ShortPair : RecordBase4
{
    private short first;
    private short second;

    internal ShortPair(RecordBase4 source)
      : base(source)
    {
    }

    internal short GetFirst()
    {
        return this.first;
    }

    internal void SetFirst(short value)
    {
        this.first = value;
    }

    internal short GetSecond()
    {
        return this.second;
    }

    internal void SetSecond(short value)
    {
        this.second = value;
    }
}
