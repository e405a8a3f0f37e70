/*
 * ArrayList with a jle-typed indexer; elements of other types read back as null.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class ShapeList : ArrayList
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public new jle this[int index]
	{
		get
		{
			return base[index] as jle;
		}
		set
		{
			base[index] = value;
		}
	}
}
