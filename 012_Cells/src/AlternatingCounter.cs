/// <summary>
/// Hands out the first value on the first call to Next and the rest value on every later call; each
/// Reset overload clears the used flag so the next call yields the first value again, and none of
/// them reads its argument.
/// </summary>
internal sealed class AlternatingCounter : Cursor
{
    private bool _used;

    private readonly int _first;

    private readonly int _rest;

    internal AlternatingCounter(int first, int rest)
    {
        _first = first;
        _rest = rest;
    }

    public int Next()
    {
        if (_used)
        {
            return _rest;
        }

        _used = true;
        return _first;
    }

    public void Reset(int value)
    {
        _used = false;
    }

    public void Reset2(int value)
    {
        _used = false;
    }

    public void Reset()
    {
        _used = false;
    }

    public void Configure(int first, int second)
    {
    }
}
