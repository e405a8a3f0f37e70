/*
 * Reads a 16-byte entry, two Int32 values then four UInt16 values in little-endian order, into a
 * DualIndexKey.
 */
using System.IO;

internal sealed class PlaceableHeaderReader : EntryReaderBase
{
	internal override RecordBase7 ReadEntry(BinaryReader a)
	{
		DualIndexKey key = new DualIndexKey();
		key.SetIndexA(a.ReadInt32());
		key.SetIndexB(a.ReadInt32());
		key.SetChannelA(a.ReadUInt16());
		key.SetChannelB(a.ReadUInt16());
		key.SetChannelC(a.ReadUInt16());
		key.SetChannelD(a.ReadUInt16());
		return key;
	}
}
