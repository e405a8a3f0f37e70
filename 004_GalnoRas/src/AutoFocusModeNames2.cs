using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Names of the autofocus point selection modes.
/// </summary>
internal sealed class AutoFocusModeNames2 : EnumValueInterpreter3<int>
{
	/// <summary>
	/// Values dictionary.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	static readonly Dictionary<int, string> values = new Dictionary<int, string>{
			{0, "Same for vertical and horizontal"},
			{1, "Select different AF points"}};
}
