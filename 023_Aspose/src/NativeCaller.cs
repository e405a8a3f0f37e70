internal static class NativeCaller
{
    /// <summary>
    /// Converts the string value to number.
    /// </summary>
    /// <param name="value">The source string.</param>
    /// <returns>The number.</returns>
    internal static int CallNative(string value)
    {
        return int.Parse(value);
    }
}
