/*
 * Reads a size entity as two unsigned 32-bit values, width first and then height.
 */
using System.IO;

internal sealed class TwoUintReader : EntityReader
{
	internal override ShallowCloneable ReadEntity(BinaryReader reader)
	{
		PairSize pairSize = new PairSize();
		pairSize.SetWidth(reader.ReadUInt32());
		pairSize.SetHeight(reader.ReadUInt32());
		return pairSize;
	}
}
