/*
 * Holds display labels for exposure mode codes 0 to 4, with 0 meaning Off.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Labels of the exposure modes.
/// </summary>
internal sealed class ExposureLabels : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> _labels = new Dictionary<int, string>
	{
		{ 0, "Off" },
		{ 1, "AEB" },
		{ 2, "FEB" },
		{ 3, "ISO" },
		{ 4, "WB" },
	};
}
