/// <summary>
/// Record holding one 16-bit signed value, which ReadFields reads from the component's reader and
/// GetValue returns.
/// </summary>
internal sealed class ShortRecord : ComponentBase2
{
    private short value;

    public ShortRecord()
    {
    }

    protected override void ReadFields()
    {
        SetValue(dvsi().ReadInt16());
    }

    public short GetValue()
    {
        return value;
    }

    private void SetValue(short newValue)
    {
        value = newValue;
    }
}
