/// <summary>
/// Record that holds one integer index behind a plain getter and setter.
/// </summary>
internal sealed class IndexHolder6 : RecordBase3
{
    private int index;

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int value)
    {
        this.index = value;
    }
}
