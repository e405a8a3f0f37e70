/*
 * Interpreter for an integer start-mode value, labelling codes 0 and 1.
 */
using System.Collections.Generic;

sealed class StartModeLabels : EnumValueInterpreter3<int>
{
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
	{
		{0, "Default (from LV)"},
		{1, "Quick start (FEL button)"},
	};
}
