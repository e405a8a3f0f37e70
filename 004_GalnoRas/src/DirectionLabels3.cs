/// <summary>
/// Holds a static, debugger-hidden table mapping 0 to "Normal" and 1 to "Reversed" for the
/// inherited interpreter.
/// </summary>
internal sealed class DirectionLabels3 : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<int, string> labels = new System.Collections.Generic.Dictionary<int, string>
	{
		{
			0,
			"Normal"
		},
		{
			1,
			"Reversed"
		}
	};
}
