/// <summary>
/// Value-type wrapper around a single int that stays writable after construction.
/// </summary>
internal struct IntHandle
{
    internal int Value;

    public IntHandle(int value)
    {
        Value = value;
    }
}
