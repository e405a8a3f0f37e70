/*
 * Maps autofocus mode codes 0 and 1 to display text in a static dictionary.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class AutoFocusModeTexts : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	static readonly Dictionary<int, string> _texts = new Dictionary<int, string>()
	{
		{0, "On-Shot AF only"},
		{1, "Disable"}
	};
}
