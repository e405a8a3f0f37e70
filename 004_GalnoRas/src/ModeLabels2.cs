/// <summary>
/// Maps int codes 0, 1, 3 and 4 to display labels; code 2 and any other code have no entry in the
/// table.
/// </summary>
internal sealed class ModeLabels2 : EnumValueInterpreter3<int>
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly global::System.Collections.Generic.Dictionary<int, string> labels = new global::System.Collections.Generic.Dictionary
    <
        int,
        string
    >
    {
        { 0, "Off" },
        { 1, "On (1D)" },
        { 3, "On" },
        { 4, "Auto" }
    };
}
