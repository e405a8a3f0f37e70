/*
 * Holds a private table that names the integer codes 0 to 3 as None, 2x, 4x and Other.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SampleCountOptions : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> valueNames = new Dictionary<int, string>
	{
		{ 0, "None" },
		{ 1, "2x" },
		{ 2, "4x" },
		{ 3, "Other" }
	};
}
