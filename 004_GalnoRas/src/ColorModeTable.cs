/*
 * Supplies the integer-to-name table that the EnumValueInterpreter3 base uses for color mode
 * values.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ColorModeTable : EnumValueInterpreter3<int>
{
	/// <summary>
	/// Holds eight entries, codes 0 through 6 and 100; any other code has no entry here.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> valueNames = new Dictionary<int, string>
	{
		{
			0,
			"Off"
		},
		{
			1,
			"Vivid"
		},
		{
			2,
			"Neutral"
		},
		{
			3,
			"Smooth"
		},
		{
			4,
			"Sepia"
		},
		{
			5,
			"B&W"
		},
		{
			6,
			"Custom"
		},
		{
			100,
			"My Color Data"
		}
	};
}
