/*
 * Derives from an int-based EnumValueInterpreter3 and keeps a private table naming the values 0
 * and 1.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class MaskModeNames : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
	{
		{ 0, "Masked" },
		{ 1, "Outlined" }
	};
}
