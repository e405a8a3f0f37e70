/// <summary>
/// Holds a color value.
/// </summary>
internal sealed class PrilatroWrapper
{
    private ArgbColor3 value;

    public PrilatroWrapper(ArgbColor3 value)
    {
        SetValue(value);
    }

    public ArgbColor3 GetValue()
    {
        return value;
    }

    private void SetValue(ArgbColor3 newValue)
    {
        value = newValue;
    }

    /// <summary>
    /// Returns a new wrapper around the same value. The value is set only through the constructor.
    /// </summary>
    public PrilatroWrapper Clone()
    {
        return new PrilatroWrapper(GetValue());
    }
}
