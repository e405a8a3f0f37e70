/*
 * Maps integer raw mode values 0, 1 and 2 to display names for this interpreter.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class RawModeSetting : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> ModeNames = new Dictionary<int, string>
	{
		{
			0,
			"n/a"
		},
		{
			1,
			"sRAW1 (mRAW)"
		},
		{
			2,
			"sRAW2 (sRAW)"
		}
	};
}
