/// <summary>
/// Holds an int and a nullable bool, with plain getters and setters plus private boxed wrappers
/// that take and return object. SetNumericValueBoxed unboxes with (int), so null or a non-int value
/// throws, while SetFlagValueBoxed accepts null.
/// </summary>
internal sealed class StateHolder : ElementContainer
{
    private int numericValue;
    private bool? flagValue;

    public int GetNumericValue()
    {
        return this.numericValue;
    }

    public void SetNumericValue(int value)
    {
        this.numericValue = value;
    }

    public bool? GetFlagValue()
    {
        return this.flagValue;
    }

    public void SetFlagValue(bool? value)
    {
        this.flagValue = value;
    }

    private object GetNumericValueBoxed()
    {
        return GetNumericValue();
    }

    private void SetNumericValueBoxed(object value)
    {
        SetNumericValue((int)value);
    }

    private object GetFlagValueBoxed()
    {
        return GetFlagValue();
    }

    private void SetFlagValueBoxed(object value)
    {
        SetFlagValue((bool?)value);
    }
}
