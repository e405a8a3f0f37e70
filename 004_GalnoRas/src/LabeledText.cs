/// <summary>
/// Pairs a fixed initial string with a changeable current value; the current value starts as null,
/// not as the initial value.
/// </summary>
internal sealed class LabeledText
{
    private readonly string initialValue;
    private string currentValue;

    public LabeledText(string initialValue)
    {
        this.initialValue = initialValue;
    }

    public string CurrentValue()
    {
        return currentValue;
    }

    public void CurrentValue(string value)
    {
        currentValue = value;
    }

    public string InitialValue()
    {
        return initialValue;
    }
}
