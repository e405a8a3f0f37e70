/// <summary>
/// Immutable holder of a start, an end and an owner, set once in the constructor and read back
/// through getters.
/// </summary>
sealed class RangeInfo
{
    private readonly int start;
    private readonly int end;
    private readonly Owner owner;

    public RangeInfo (int x, int y, Owner owner)
    {
        start = x;
        end = y;
        this.owner = owner;
    }

    public int GetStart ()
    {
        return start;
    }

    public int GetEnd ()
    {
        return end;
    }

    public Owner GetOwner ()
    {
        return owner;
    }
}
