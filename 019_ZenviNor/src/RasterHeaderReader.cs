/*
 * Reads a packet header from a stream. The first uint must map to a raster operation, otherwise
 * the read returns false and leaves the record unchanged. A fixed run of Int16 fields follows, and
 * on success the record is replaced by the header.
 */
using System.IO;

internal sealed class RasterHeaderReader : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		PacketHeader2 header = new PacketHeader2(record);
		BinaryReader reader = new BinaryReader(stream);
		uint num = reader.ReadUInt32();
		RasterOperation value = RasterOperation.BLACKNESS;
		if (RasterOpCodes.TryGetOperation(ref value, num))
		{
			header.SetHandleData(value);
		}
		else
		{
			return false;
		}
		header.SetVersionMajor(reader.ReadInt16());
		header.SetVersionMinor(reader.ReadInt16());
		header.SetFirstCode(reader.ReadInt16());
		header.SetSecondCode(reader.ReadInt16());
		// The checksum test runs twice: here it decides whether a flags field is present, and
		// after the checksum is set it decides whether a bitmap payload follows.
		if (!header.IsChecksumValid())
		{
			header.SetFlags(reader.ReadInt16());
		}
		header.SetSequence(reader.ReadInt16());
		header.SetChecksum(reader.ReadInt16());
		header.SetThirdCode(reader.ReadInt16());
		header.SetFourthCode(reader.ReadInt16());
		if (header.IsChecksumValid())
		{
			header.SetPayload((HeaderRecord)(object)new DwfBitmapReader().ReadEntity(reader));
		}
		record = header;
		return true;
	}
}
