/*
 * String comparer backed by a static table that gives three stored strings the ranks 0, 1 and 2.
 */
using System.Collections.Generic;

internal sealed partial class StringOrderTable : System.Collections.Generic.IComparer<string>
{
	public StringOrderTable()
	{
	}

	/// <summary>
	/// The dictionary is built once per type, is hidden from the debugger and uses the default
	/// case-sensitive string matching.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<string, int> orderTable = new
		System.Collections.Generic.Dictionary<string, int>()
	{{StringTable2.Lookup(-2076948806), 0}, {StringTable2.Lookup(-2076435193), 1}, {StringTable2.Lookup(-2076420019), 2}};
}
