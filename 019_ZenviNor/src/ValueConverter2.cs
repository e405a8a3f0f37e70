/// <summary>
/// Converts an int to ValueFormat by narrowing it to short first.
/// </summary>
static class ValueConverter2
{
    public static ValueFormat ToFormat(int value)
    {
        return (ValueFormat)(short)value;
    }
}
