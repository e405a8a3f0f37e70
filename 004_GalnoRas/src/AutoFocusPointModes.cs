/// <summary>
/// Holds a private static table that maps the integer codes 0, 1 and 2 to autofocus point mode
/// display names.
/// </summary>
internal sealed class AutoFocusPointModes : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> values = new System.Collections.Generic.Dictionary<int, string>()
    {
      { 0, "Initial AF Point Selected" },
      { 1, "Manual AF Point" },
      { 2, "Auto" }
    };
}
