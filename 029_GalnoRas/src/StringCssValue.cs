/// <summary>
/// Holds a settable string, null until it is set, and returns the fixed byte 4 from GetValue for
/// every instance.
/// </summary>
internal sealed class StringCssValue : ByteValueProvider
{
    public StringCssValue()
    {
    }

    public string Value
    {
        get
        {
            return this.value;
        }
        set
        {
            this.value = value;
        }
    }

    public override byte GetValue()
    {
        return 4;
    }

    private string value;
}
