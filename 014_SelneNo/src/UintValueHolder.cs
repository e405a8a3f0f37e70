/// <summary>
/// Holds one uint that GetValue returns and SetValue replaces.
/// </summary>
internal sealed class UintValueHolder : SlotStore
{
    private uint data;

    public uint GetValue()
    {
        return data;
    }

    public void SetValue(uint value)
    {
        data = value;
    }
}
