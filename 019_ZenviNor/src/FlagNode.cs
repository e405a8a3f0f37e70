/// <summary>
/// Boolean record with a fixed size code.
/// </summary>
[StringValue]
internal sealed class FlagNode : BooleanRecord2
{
    /// <summary>
    /// Reads the flag.
    /// </summary>
    /// <returns>The flag value.</returns>
    public bool ReadFlag()
    {
        return GetEnabled();
    }

    /// <summary>
    /// Writes the flag.
    /// </summary>
    /// <param name="value">The flag value.</param>
    public void WriteFlag(bool value)
    {
        SetEnabled(value);
    }

    public override int GetSize()
    {
        // The size is a fixed code, not a byte count.
        return 1668047468;
    }
}
