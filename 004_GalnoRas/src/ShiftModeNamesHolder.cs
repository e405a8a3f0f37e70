/*
 * Maps the shift mode codes 0, 1 and 2 to display names, held in a static dictionary hidden from
 * the debugger.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ShiftModeNamesHolder : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> shiftModeNames = new Dictionary<int, string>
	{
		{ 0, "Off" },
		{ 1, "On (shift AB)" },
		{ 2, "On (shift GM)" }
	};
}
