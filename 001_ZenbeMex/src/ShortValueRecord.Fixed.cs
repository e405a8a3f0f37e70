/// <summary>
/// Holds one int, which ReadFields fills from an unsigned 16-bit read, so it ranges from 0 to
/// 65535.
/// </summary>
internal sealed class ShortValueRecord : ComponentBase2
{
    private int value;

    public ShortValueRecord() { }

    protected override void ReadFields()
    {
        SetValue((int)GetReader().ReadUInt16());
    }

    public int Value() { return value; }
    private void SetValue(int newValue) { value = newValue; }
}
