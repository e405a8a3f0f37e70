/*
 * Maps integer codes 0 through 7 to fixed description text for the EnumValueInterpreter3 base;
 * codes outside that range have no entry.
 */
using System.Collections.Generic;

internal sealed class FocusModeDescriptions : EnumValueInterpreter3<int>
{
	private static readonly Dictionary<int, string> Descriptions = new Dictionary<int, string>()
	{
	  {
		0,
		"AF stop"
	  },
	  {
		1,
		"AF start"
	  },
	  {
		2,
		"AE lock"
	  },
	  {
		3,
		"AF point: M->Auto/Auto->ctr"
	  },
	  {
		4,
		"One Shot <-> AI servo"
	  },
	  {
		5,
		"IS start"
	  },
	  {
		6,
		"Switch to registered AF point"
	  },
	  {
		7,
		"Spot AF"
	  }
	};
}
