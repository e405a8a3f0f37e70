/*
 * Holds a private table mapping the integer -1 to the label Off.
 */
using System.Collections.Generic;

internal sealed class ToggleLabelSet : EnumValueInterpreter3<int>
{
	private static readonly Dictionary<int, string> CustomList = new Dictionary<int, string>()
	{ 
		{  -1, "Off"},

	};
}
