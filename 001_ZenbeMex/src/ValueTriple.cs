/*
 * Immutable triple of 16-bit values that can be read three at a time from a flat short array.
 */
using System.Diagnostics;

internal struct ValueTriple
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public readonly short Second;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public readonly short First;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public readonly short Third;
	public ValueTriple(short first, short second, short third)
	{
		this.First = first;
		this.Second = second;
		this.Third = third;
	}

	/// <summary>
	/// Each cast to short keeps only the low 16 bits in an unchecked context; 70000 becomes 4464.
	/// </summary>
	public ValueTriple(int first, int second, int third)
		: this((short)first, (short)second, (short)third)
	{
	}

	public static ValueTriple FromArray(short[] values, int index)
	{
		// Index 2 reads values[6], values[7] and values[8]; the array must hold at least index*3+3
		// entries.
		int offset = index * 3;
		return new ValueTriple(values[offset], values[offset + 1], values[offset + 2]);
	}
}
