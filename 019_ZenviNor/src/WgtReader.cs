/*
 * Replaces the header with a record read field by field: id, format flags, checksum, a length,
 * that many 16-bit indices, then that many point pairs, plus a transform when the checksum value
 * is 1.
 */
using System.IO;

internal sealed class WgtReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		ObjectRecord6 record = new ObjectRecord6(header);
		BinaryReader binaryReader = new BinaryReader(stream);
		record.SetId(binaryReader.ReadInt32());
		record.SetFormat((DriverStringOptions)binaryReader.ReadUInt32());
		record.SetChecksum(binaryReader.ReadUInt32());
		record.SetLength(binaryReader.ReadInt32());
		record.SetIndices(BinaryReadHelpers.ReadInt16Array(record.GetLength(), binaryReader));
		// When format bit 1 is set, the indices are also decoded as a label string.
		if (((uint)record.GetFormat() & 1u) > 0u)
		{
			record.SetLabel(BinaryReadHelpers.DecodeUnicodeString(record.GetIndices()));
		}
		record.SetPoints(RecordArrayReaders.ReadSinglePairArray(record.GetLength(), binaryReader));
		if (record.GetChecksum() == 1u)
		{
			record.SetTransform((AffineTransform3)(object)new FloatVectorReader().ReadPayload(binaryReader));
		}
		header = record;
		return true;
	}
}
