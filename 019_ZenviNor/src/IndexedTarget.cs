/// <summary>
/// Pairs a TargetEntity with an integer index through get and set methods; the index is zero until
/// set, and neither value is checked.
/// </summary>
internal sealed class IndexedTarget : Element5
{
    private TargetEntity target;
    private int index;

    public TargetEntity Target()
    {
        return target;
    }

    public void Target(TargetEntity value)
    {
        target = value;
    }

    public int Index()
    {
        return index;
    }

    public void Index(int value)
    {
        index = value;
    }
}
