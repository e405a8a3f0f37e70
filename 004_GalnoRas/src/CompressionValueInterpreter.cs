/// <summary>
/// Holds display labels for integer compression codes 0 to 4; codes outside that range have no
/// entry.
/// </summary>
internal sealed class CompressionValueInterpreter : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> Descriptions = new System.Collections.Generic.Dictionary<int, string>(){{ 0, "Editing (ALL-I)" }, { 1, "Standard (IPB)" }, { 2, "Light (IPB)" }, { 3, "Motion JPEG" }, { 4, "RAW" }};
}
