/// <summary>
/// Record whose content is a single 32-bit count read from aghx() and clamped below at -1.
/// </summary>
internal sealed class CountedRecord : AbstractBase
{
    private int count;

    public CountedRecord()
    {
    }

    protected override void ReadContent()
    {
        SetCount(aghx().ReadInt32());
        // Any negative value collapses to -1, so -7 is stored as -1 while 0 and 5 stay as read.
        SetCount(System.Math.Max(GetCount(), -1));
    }

    public int GetCount()
    {
        return count;
    }

    private void SetCount(int value)
    {
        count = value;
    }
}
