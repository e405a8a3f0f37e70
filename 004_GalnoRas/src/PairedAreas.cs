/*
 * Subclasses EnumValueInterpreter3<int> and keeps a static table that pairs the integers 0 and 1
 * with area name strings.
 */
using System.Collections.Generic;

internal sealed class PairedAreas : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<int, string> areaNames = new System.Collections.Generic.Dictionary<int, string>
	{
		{
			0,
			"Tv=Main/Av=Control"
		},
		{
			1,
			"Tv=Control/Av=Main"
		}
	};
}
