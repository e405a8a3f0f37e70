/*
 * Lookup table for a dial mode setting, mapping integer codes 0 to 3 to display text, from Off up
 * to on for both main and quick control dials.
 */
#nullable enable

internal sealed class DialModeOption : EnumValueInterpreter3<int>
{
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly global::System.Collections.Generic.Dictionary<int, string> Values = new global::System.Collections.Generic.Dictionary<int, string> {
        [0] = "Off",
        [1] = "On",
        [2] = "On (quick control dial)",
        [3] = "On (main dial and quick control dial)"
    };
}
