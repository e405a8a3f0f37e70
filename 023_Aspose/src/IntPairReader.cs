/*
 * Reads one IntPair as two consecutive 32-bit integers, passing the first to d and the second to
 * v.
 */
using System.IO;

internal sealed class IntPairReader : BinaryElementReader
{
	public IntPairReader()
	{
	}

	internal override Record ReadElement(BinaryReader v)
	{
		IntPair intPair = new IntPair();
		intPair.d(v.ReadInt32());
		intPair.v(v.ReadInt32());
		return intPair;
	}
}
