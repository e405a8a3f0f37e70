/*
 * Maps the integer layout codes 0 to 3 to fixed description strings for an enum value interpreter.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ViewLayoutTable : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
	{
		{ 0, "H=AF+Main/V=AF+Command" },
		{ 1, "H=Comp+Main/V=Comp+Command" },
		{ 2, "H=Command only/V=Assist+Main" },
		{ 3, "H=FEL+Main/V=FEL+Command" }
	};
}
