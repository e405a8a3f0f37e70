using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class BoolValueBox : BooleanValueBase
{
    /// <summary>
    ///     Gets the boolean value.
    /// </summary>
    /// <returns>The value.</returns>
    public bool GetBoolValue()
    {
        // Reads and writes go straight to the base Value.
        return Value;
    }

    /// <summary>
    /// Sets the boolean value.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBoolValue(bool value)
    {
        Value = value;
    }

    /// <summary>
    /// Always returns the same constant code.
    /// </summary>
    public override int GetSecondCode()
    {
        return 1668047468;
    }
}
