/*
 * Holds a static table naming integer exposure mode codes: 0 Auto, 1 Manual, 2 Auto bracket.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ExposureMode : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> names = new Dictionary<int, string>
	{
		{
			0,
			"Auto"
		},
		{
			1,
			"Manual"
		},
		{
			2,
			"Auto bracket"
		}
	};
}
