/*
 * Exception type that takes no arguments; its message is a fixed string-table entry.
 */
using System.Runtime.CompilerServices;

[MarkerAttribute3]
internal sealed class FixedIdRecord : CodecException2
{
	public FixedIdRecord() : base(StringTable.Get(2013448615))
	{
	}
}
