using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Holds a fixed table pairing the integers 0 and 1 with the labels "Off" and "On".
/// </summary>
internal sealed class OnOffLabels4 : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string> { { 0, "Off" }, { 1, "On" } };
}
