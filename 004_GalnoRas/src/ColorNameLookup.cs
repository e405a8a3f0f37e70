/// <summary>
/// Holds a static table mapping the integer codes 0 through 4 to color names, where 0 means "None".
/// </summary>
internal sealed class ColorNameLookup : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    static readonly System.Collections.Generic.Dictionary<int, string> colorNames = new System.Collections.Generic.Dictionary<int, string>{
		{0, "None"},
		{1, "Sepia"},
		{2, "Blue"},
		{3, "Purple"},
		{4, "Green"}
	};
}
