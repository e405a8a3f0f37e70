/// <summary>
/// Holds a static table that labels the integers 0, 1 and 2 as Off, Auto and On.
/// </summary>
internal sealed class TriStateLabelSource : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> Labels = new System.Collections.Generic.Dictionary<int, string>(){{ 0, "Off" }, { 1, "Auto" }, { 2, "On" }};
}
