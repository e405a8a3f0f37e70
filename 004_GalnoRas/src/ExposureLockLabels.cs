/*
 * Holds display labels for the focus and exposure lock codes 0 through 3 in one static map, built
 * once for the type.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ExposureLockLabels : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
	{
		{ 0, "AF/AE lock" },
		{ 1, "AE lock/AF" },
		{ 2, "AF/AF lock, No AE lock" },
		{ 3, "AE/AF, No AE lock" }
	};
}
