/*
 * Maps the integer values 0 and 1 to focus priority descriptions in a static dictionary; other
 * values have no entry.
 */
using System.Collections.Generic;

internal sealed class FocusPriorityOptions : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> Descriptions = new Dictionary<int, string>
	{
		{ 0, "Main focus point priority" },
		{ 1, "Continuous AF track priority" }
	};
}
