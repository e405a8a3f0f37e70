/*
 * Reads three consecutive Int32 values into First, Second and Third and returns a copy of the
 * filled struct.
 */
using System.IO;

internal struct IntTriple2
{
	public int First;

	public int Second;

	public int Third;

	public IntTriple2 ReadFrom(BinaryReader br)
	{
		First = br.ReadInt32();
		Second = br.ReadInt32();
		Third = br.ReadInt32();
		return this;
	}
}
