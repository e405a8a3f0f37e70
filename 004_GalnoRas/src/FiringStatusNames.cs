/*
 * Supplies the display labels "Fires" and "Does not fire" for the integer values 0 and 1.
 */
using System.Collections.Generic;

internal sealed class FiringStatusNames : EnumValueInterpreter3<int>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> names = new Dictionary<int, string>
	{
		{ 0, "Fires" },
		{ 1, "Does not fire" }
	};
}
