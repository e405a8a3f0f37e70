/*
 * Maps integer state 0 to the label "Disable" and 1 to "Enable", with no entry for other values.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class EnableStateLabels6 : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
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
