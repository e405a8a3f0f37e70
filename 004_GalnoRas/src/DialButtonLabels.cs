/// <summary>
/// Holds a fixed table mapping the integer codes 0 and 1 to readable dial and button labels.
/// </summary>
internal sealed class DialButtonLabels : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<int, string> labels = new System.Collections.Generic.Dictionary<int, string>
	{
		{
			0,
			"AF area selection button"
		},
		{
			1,
			"Main dial"
		}
	};
}
