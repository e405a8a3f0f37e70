/*
 * Holds a fixed static table of four display labels keyed by the integer codes 0 to 3.
 */
using System.Collections.Generic;

internal sealed class ShotLabelSet : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> labels = new Dictionary<int, string> {
		{
			0,
			"Remain. shots/File no."
		},
		{
			1,
			"ISO/Remain. shots"
		},
		{
			2,
			"ISO/File no."
		},
		{
			3,
			"Shots in folder/Remain. shots"
		}
	};
}
