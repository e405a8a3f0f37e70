/*
 * Reads three consecutive 32-bit integers from the reader and stores them as the first, second and
 * third indices, in that order.
 */
using System.IO;

internal sealed class RecordReader9
{
	public static DimensionIndices Read(BinaryReader reader)
	{
		DimensionIndices indices = new DimensionIndices();
		indices.SetFirstIndex(reader.ReadInt32());
		indices.SetSecondIndex(reader.ReadInt32());
		indices.SetThirdIndex(reader.ReadInt32());
		return indices;
	}
}
