/*
 * Maps integer values to display names for an on/off setting: 0 is Off and 1 is On.
 */
using System.Collections.Generic;

internal sealed class OnOffValues : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> valueNames = new Dictionary<int, string>
	{
		{ 0, "Off" },
		{ 1, "On" }
	};
}
