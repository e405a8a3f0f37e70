/*
 * Reads a Min then a Max Record in stream order, returning a new pair; the receiver is left
 * unchanged.
 */
using System.IO;

internal struct BoundsPair
{
	public Record Min;
	public Record Max;
	public BoundsPair ReadFrom(BinaryReader reader)
	{
		BoundsPair result = default(BoundsPair);
		result.Min = new Record().ReadFrom(reader);
		result.Max = new Record().ReadFrom(reader);
		return result;
	}
}
