/*
 * Holds labels that map 0 to "Off" and 1 to "On".
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class OnOffLabels3 : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
	{
		{ 0, "Off" },
		{ 1, "On" }
	};
}
