/// <summary>
/// Holds an integer count and one flag byte on top of Element5, exposed through plain get and set
/// methods.
/// </summary>
internal sealed class ClassRecordFlags : Element5
{
    private int count;

    private byte flag;

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public byte GetFlag()
    {
        return flag;
    }

    public void SetFlag(byte value)
    {
        flag = value;
    }
}
