/*
 * Maps mode codes 0 and 1 to display text in a static dictionary that is hidden from debugger
 * variable views.
 */
using System.Diagnostics;

internal sealed class AfMode : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<int, string> Descriptions = new System.Collections.Generic.Dictionary<int, string>
	{
		{ 0, "Stops at AF area edges" },
		{ 1, "Continuous" }
	};
}
