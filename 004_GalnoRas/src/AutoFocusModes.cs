/// <summary>
/// Auto focus mode.
/// </summary>
internal sealed class AutoFocusModes : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Maps each numeric auto focus mode to its display text. Only codes 0, 1 and 2 have entries,
    /// so any other value finds no text here.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> _indexedValues = new System.Collections.Generic.Dictionary<int, string>()
    {
        { 0, "Single AF point" },
        { 1, "Expanded (TTL. of 7 AF points)" },
        { 2, "Automatic expanded (max. 13)" },
    };
}
