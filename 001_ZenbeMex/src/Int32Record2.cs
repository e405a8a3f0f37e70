/// <summary>
/// Record whose payload is one 32-bit integer, read from the base's reader when ReadData runs.
/// GetValue returns 0 until then.
/// </summary>
internal sealed class Int32Record2 : AbstractBase
{
    private int value;

    public Int32Record2()
    {
    }

    protected override void ReadData()
    {
        SetValue(GetReader().ReadInt32());
    }

    public int GetValue()
    {
        return value;
    }

    private void SetValue(int newValue)
    {
        value = newValue;
    }
}
