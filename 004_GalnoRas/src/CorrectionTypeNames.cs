/// <summary>
/// Holds a static table that maps the integer codes 0 and 1 to the display names "No Correction"
/// and "Differential Corrected".
/// </summary>
internal sealed class CorrectionTypeNames : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> names = new System.Collections.Generic.Dictionary<int, string>
    {
        {
            0,
            "No Correction"
        },
        {
            1,
            "Differential Corrected"
        }
    };
}
