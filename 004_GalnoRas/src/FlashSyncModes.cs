/// <summary>
/// Holds a private static table that maps the integer codes 0 and 1 to the first- and
/// second-curtain flash sync mode names.
/// </summary>
internal sealed class FlashSyncModes : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> values = new System.Collections.Generic.Dictionary<int, string>()
    {
      { 0, "1st-curtain sync" },
      { 1, "2nd-curtain sync" }
    };
}
