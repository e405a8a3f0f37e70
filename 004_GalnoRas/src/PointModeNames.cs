/*
 * Maps point-mode codes 0 to 2 to display names for an integer enum interpreter.
 */
using System.Collections.Generic;

internal sealed class PointModeNames : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> names = new Dictionary<int, string>
	{
		{ 0, "Same for Vert/Horiz Points" },
		{ 1, "Separate Vert/Horiz Points" },
		{ 2, "Separate Area+Points" }
	};
}
