/*
 * Maps the integer values 0 and 1 to the labels "Disable" and "Enable" in a static table for an
 * enum interpreter.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class EnableStateLabels4 : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> Labels = new Dictionary<int, string>
	{
		{
			0,
			"Disable"
		},
		{
			1,
			"Enable"
		}
	};
}
