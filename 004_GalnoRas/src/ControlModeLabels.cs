/*
 * Holds a fixed table pairing the integer codes 0 and 1 with text labels, hidden from the
 * debugger.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ControlModeLabels : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
	{
		{ 0, "Normal (enable)" },
		{ 1, "Disable main, Control, Multi-control" }
	};
}
