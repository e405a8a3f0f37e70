/*
 * Holds a static table mapping integer codes 0 through 3 to readable brightness-mode names.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class BrightnessSetting : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
	{
		{ 0, "On" },
		{ 1, "Off" },
		{ 2, "On without dimming" },
		{ 3, "Brighter" }
	};
}
