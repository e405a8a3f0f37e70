/// <summary>
/// Component that keeps the value returned by dvsi().ReadInt16() during ReadBody and exposes it
/// through GetValue.
/// </summary>
internal sealed class ShortFieldReader : ComponentBase2
{
    private int value;

    protected override void ReadBody()
    {
        SetValue(dvsi().ReadInt16());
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
