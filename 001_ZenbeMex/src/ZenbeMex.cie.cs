/// <summary>
/// Holds a true/false field result and returns it as 1 or 0, as a boolean, or as one of two
/// string-table entries, always reporting the Boolean kind.
/// </summary>
internal sealed class BoolResult : FieldValueBase
{
    internal BoolResult(bool value)
    {
        this.value = value;
    }

    /// <summary>
    /// Gets the value as a number: 1 for true, 0 for false.
    /// </summary>
    internal override double GetNumber()
    {
        return value ? 1.0 : 0.0;
    }

    /// <summary>
    /// Gets the boolean value.
    /// </summary>
    internal override bool GetBoolean()
    {
        return value;
    }

    /// <summary>
    /// Gets the value as text.
    /// </summary>
    internal override string GetText()
    {
        return value ? StringTable.GetString(1247029289) : StringTable.GetString(1247081335);
    }

    /// <summary>
    /// Gets the value kind.
    /// </summary>
    internal override ArgKind GetValueKind() => ArgKind.Boolean;

    private readonly bool value;
}
