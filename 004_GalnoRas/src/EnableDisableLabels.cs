/*
 * Maps the integers 0 and 1 to the labels Enable and Disable for an enum value interpreter.
 */
using System.Collections.Generic;

internal sealed class EnableDisableLabels : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> Labels = new Dictionary<int, string>
	{
		{ 0, "Enable" },
		{ 1, "Disable" }
	};
}
